/*
 * Drives the chat through its controls and a test socket, and each test starts from the lobby that
 * Social() builds, because xUnit runs the constructor anew for every test. Say types a line, lets
 * a frame pass and presses SEND; Emitted lists the emitted data for one event name as strings;
 * Hear delivers a server event and runs two frames. Shown reads the texts under TextHolder, so it
 * holds only the pressed channel's lines, or every channel's lines after All.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The chat window of the start program's lobby (ChatController): typed lines go to the server's chat events, lines the server sends are shown in their channel.
[Collection("Launchie")]
public class ChatTests : SocialTest
{
	private ChatController chat;

	public ChatTests()
	{
		Social();
		chat = ui.MyChat;
	}

	private void Say(string text)
	{
		Type("TextToAdd", text);
		Frames(1);
		Press("SEND");
	}

	private string[] Emitted(string name)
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
	public void LinesAreSentOnEachChannelAndTheServersLinesShown()
	{
		// Pressing SEND with an empty box sends nothing: the emitted list checked below holds only
		// the two typed lines.
		Press("SEND");
		Say("hello");
		// The whisper goes out as /w joined to the name, a bar, then the Global header and the
		// rest of the line with its leading space.
		Say("/w Bob hi");
		Assert.Equal(new[] { "[\"<color=cyan>Ann (Global) :  </color>hello\"]", "[\"/wBob|<color=cyan>Ann (Global) :  </color> hi\"]" }, Emitted("message"));
		Assert.Equal(string.Empty, chat.TextToAdd.text);

		player.chara.GuildName = "Owls";
		Frames(1);
		Press("Guild");
		Say("hi");
		Assert.Equal(new[] { "[\"<color=orange>Ann (Guild) : </color>hi\"]" }, Emitted("guild message"));
		Press("Global");
		Hear("message", "{\"username\":\"Bob\",\"message\":\"hi\"}");
		// The whisper to ann reaches Ann: the /wann| prefix is dropped and only psst is shown,
		// while one to Bob is hidden.
		Hear("message", "{\"username\":\"Cy\",\"message\":\"/wann|psst\"}");
		// An empty message with an area, a nickname and outcome -1 becomes a system line naming
		// them, shown in the Global channel.
		Hear("guild message", "{\"message\":\"\",\"area\":\"Keep\",\"nickname\":\"Bob\",\"outcome\":\"-1\"}");
		Assert.Equal(new[] { "hi", "psst", "<color=yellow> (System) : </color><color=white>Bob started a guild coop game on Keep</color>" }, Shown);
		Hear("guild message", "{\"username\":\"Bob\",\"message\":\"guild line\"}");
		Assert.True(chat.UnreadGuild.enabled);
		Press("Guild");
		Assert.Contains("guild line", Shown);

		Press("Party");
		Say("go");
		// Party lines do not go out as message events: the count stays at the two global lines,
		// and the line is kept in MessagesParty.
		Assert.Equal(2, Emitted("message").Length);
		Assert.Contains("<color=lime>Ann (Party) : </color>go", chat.MessagesParty.Select(m => m.GetComponent<UnityEngine.UI.Text>().text));
	}

	[Fact]
	public void ALineTypedWithEnterIsSent()
	{
		chat.TextToAdd.text = "hello";
		Input.SetKey(KeyCode.Return, true);
		Frames(1);
		Input.SetKey(KeyCode.Return, false);
		Frames(1);
		Assert.Equal(new[] { "[\"<color=cyan>Ann (Global) :  </color>hello\"]" }, Emitted("message"));
	}

	[Fact]
	public void AServerLineIsShownOnceAndKeptForTheNextLobby()
	{
		Hear("message", "{\"username\":\"Bob\",\"message\":\"hi\"}");
		// The same line heard twice is shown once and stored once in what is kept for the next
		// lobby.
		Hear("message", "{\"username\":\"Bob\",\"message\":\"hi\"}");
		Assert.Equal(new[] { "hi" }, Shown);
		Assert.Equal(new[] { "hi" }, player.GlobalMessages);
	}

	[Fact]
	public void AWhisperToAnotherPlayerIsNotShown()
	{
		Hear("message", "{\"username\":\"Cy\",\"message\":\"/wBob|psst\"}");
		Assert.Empty(Shown);
	}

	[Fact]
	public void OnlyTheLastTenGlobalLinesAreKept()
	{
		// Twelve lines arrive before any frame runs; afterwards only m2 to m11 remain, so the two
		// oldest are dropped from the view and from GlobalMessages.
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
		Frames(1);
		Press("Guild");
		Hear("message", "{\"username\":\"Bob\",\"message\":\"global\"}");
		Hear("guild message", "{\"username\":\"Bob\",\"message\":\"guild\"}");
		Hear("message", "{\"username\":\"System Administrator\",\"message\":\"news\"}");
		Assert.Equal(new[] { "guild", "<color=yellow> (System) : </color><color=white>news</color>" }, Shown);
		Assert.True(chat.UnreadGlobal.enabled);
		Assert.False(chat.UnreadGuild.enabled);
		Assert.True(chat.UnreadSystem.enabled);
		Press("Party");
		Say("go");
		Press("All");
		Assert.Equal(new[] { "global", "guild", "<color=yellow> (System) : </color><color=white>news</color>", "<color=lime>Ann (Party) : </color>go" }, Shown);
	}

	/// <summary>
	/// With no nickname, the line is built from attacker, outcome and area: in these rows, 2 with
	/// no attacker is a conquest, 0 is a defeat and -1 is an enemy coop start.
	/// </summary>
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
	[Fact]
	public void TheRaidStarterGetsNoNoticeOfTheirOwnRaid()
	{
		// The nickname is ANN while the player is Ann, and still no raid notification is added.
		Hear("guild message", "{\"message\":\"\",\"area\":\"Keep\",\"nickname\":\"ANN\",\"outcome\":\"-1\"}");
		Assert.Empty(chat.TextHolder.GetComponentsInChildren<GuildRaidNotification>());
	}
}
