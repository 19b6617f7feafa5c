using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The lobby chat (ChatController): typed lines go to the server's chat events, lines the server sends are shown in their channel.
[Collection("Launchie")]
public class ChatTests : SocialTest
{
	private readonly ChatController chat;

	public ChatTests()
	{
		Link();
		chat = Chat();
	}

	private void Type(string text)
	{
		chat.TextToAdd.text = text;
		Input.SetKey(KeyCode.Return, true);
		Frames(1);
		Input.SetKey(KeyCode.Return, false);
		Frames(1);
	}

	private string[] Sent(string name)
	{
		return socket.Emitted.Where(e => e.name == name).Select(e => e.data.ToString()).ToArray();
	}

	private void Hear(string name, string json)
	{
		socket.Deliver(name, json);
		Frames(2);
	}

	private string[] Shown => Texts(chat.TextHolder);

	[Fact]
	public void ALineTypedWithEnterGoesToTheGlobalChatUnderThePlayersName()
	{
		Type("hello");
		Assert.Equal(new[] { "[\"<color=cyan>Ann (Global) :  </color>hello\"]" }, Sent("message"));
		Assert.Empty(Sent("guild message"));
		Assert.Equal(string.Empty, chat.TextToAdd.text);
	}

	[Theory]
	[InlineData("/wBob hi")]
	[InlineData("/w Bob hi")]
	public void AWhisperCommandAddressesTheLineToTheNamedPlayer(string typed)
	{
		Type(typed);
		Assert.Equal(new[] { "[\"/wBob|<color=cyan>Ann (Global) :  </color> hi\"]" }, Sent("message"));
	}

	[Fact]
	public void GuildMembersTalkOnTheGuildChannel()
	{
		player.chara.GuildName = "Owls";
		(chat.GlobalChatB.isOn, chat.GuildChatB.isOn) = (false, true);
		Type("hi");
		Assert.Equal(new[] { "[\"<color=orange>Ann (Guild) : </color>hi\"]" }, Sent("guild message"));
		Assert.Empty(Sent("message"));
	}

	[Fact]
	public void AServerLineIsShownOnceAndKeptForTheNextLobby()
	{
		Hear("message", "{\"username\":\"Bob\",\"message\":\"hi\"}");
		Hear("message", "{\"username\":\"Bob\",\"message\":\"hi\"}");
		Assert.Equal(new[] { "hi" }, Shown);
		Assert.Equal(new[] { "hi" }, player.GlobalMessages);
	}

	[Theory]
	[InlineData("/wann|psst", true)]
	[InlineData("/wBob|psst", false)]
	public void AWhisperIsShownOnlyToItsAddressee(string message, bool shown)
	{
		Hear("message", "{\"username\":\"Cy\",\"message\":\"" + message + "\"}");
		Assert.Equal(shown ? new[] { "psst" } : new string[0], Shown);
	}

	[Fact]
	public void OnlyTheLastTenGlobalLinesAreKept()
	{
		for (int i = 0; i < 12; i++)
			socket.Deliver("message", "{\"username\":\"Bob\",\"message\":\"m" + i + "\"}");
		Frames(3);
		Assert.Equal(Enumerable.Range(2, 10).Select(i => "m" + i), Shown);
		Assert.Equal(10, player.GlobalMessages.Count);
	}

	[Fact]
	public void EachChannelShowsItsLinesAndSystemNewsAndMarksTheOthersUnread()
	{
		player.chara.GuildName = "Owls";
		(chat.GlobalChatB.isOn, chat.GuildChatB.isOn) = (false, true);
		Hear("message", "{\"username\":\"Bob\",\"message\":\"global\"}");
		Hear("guild message", "{\"username\":\"Bob\",\"message\":\"guild\"}");
		Hear("message", "{\"username\":\"System Administrator\",\"message\":\"news\"}");
		Assert.Equal(new[] { "guild", "<color=yellow> (System) : </color><color=white>news</color>" }, Shown);
		Assert.True(chat.UnreadGlobal.enabled);
		Assert.False(chat.UnreadGuild.enabled);
		Assert.True(chat.UnreadSystem.enabled);
	}

	[Theory]
	[InlineData("", "2", "Your guild conquered Keep")]
	[InlineData("Bats", "0", "Bats was defeated on Keep")]
	[InlineData("Bats", "-1", "Enemy guild coop started on Keep by guild Bats")]
	public void GuildGameOutcomesBecomeSystemLines(string attacker, string outcome, string line)
	{
		Hear("guild message", "{\"message\":\"\",\"area\":\"Keep\",\"attacker\":\"" + attacker + "\",\"outcome\":\"" + outcome + "\"}");
		Assert.Equal(new[] { "<color=yellow> (System) : </color><color=white>" + line + "</color>" }, Shown);
	}

	// The raid starter's nickname comes back as PlayMenuMap sent it in "guild coop".
	[Theory]
	[InlineData("Bob", 1)]
	[InlineData("Ann", 0)]
	public void AGuildRaidIsAnnouncedToTheOtherMembers(string raider, int notices)
	{
		Hear("guild message", "{\"message\":\"\",\"area\":\"Keep\",\"nickname\":\"" + raider + "\",\"outcome\":\"-1\"}");
		var shown = chat.TextHolder.GetComponentsInChildren<GuildRaidNotification>();
		Assert.Equal(notices, shown.Length);
		if (notices > 0)
			Assert.Equal("<color=yellow> (System) : </color><color=white>Bob started a guild coop game on Keep</color>", shown[0].NotificationText.text);
	}
}
