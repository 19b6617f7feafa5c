/*
 * Checks both directions of equipment-profile sync for a linked player's character: SendToAccount
 * sending a profile's slots, and a server UpdateProfile reply filling the profile it names. The
 * constructor seeds two profile rows with ids 7 and 8, and two empty lists for each colour
 * channel. As a result, index 1 is profile 8 in every list, and the tests read and assert on that
 * index.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

// Equipment profiles: SendToAccount sends a profile's changed slots, the server's UpdateProfile answer fills the profile it names.
[Collection("Launchie")]
public class ProfileTests : SocialTest
{
	private readonly CharacterDataClass chara;

	public ProfileTests()
	{
		Link();
		chara = player.chara;
		foreach (string id in new[] { "7", "8" })
			chara.EquipedProfileUIDs.Add(new List<string> { id, "P" + id, "1001", "1002", "1003", "1004", "null", "null", "null", "null", "0" });
		foreach (List<List<float>> colours in new[] { chara.EquipedProfileR, chara.EquipedProfileG, chara.EquipedProfileB, chara.EquipedProfileREm, chara.EquipedProfileGEm, chara.EquipedProfileBEm })
			colours.AddRange(new[] { new List<float>(), new List<float>() });
	}

	/// <summary>
	/// Waits two frames, feeds four "Done" replies, then returns every request recorded so far as
	/// an array.
	/// </summary>
	private string[] Sent()
	{
		Frames(2);
		for (int i = 0; i < 4; i++)
			Reply("Done", "\"ok\"");
		return Requests().ToArray();
	}

	[Fact]
	public void OnlyTheChangedSlotsOfAProfileAreSentOnce()
	{
		SendToAccount send = Make<SendToAccount>(null, null, player.gameObject);
		Frames(1);
		for (int i = 0; i < 2; i++)
			send.SendProfile(1, "-1", "1001", "2002", "", "", "", "1009", "1003", "5005", "-1", "-1", "-1");
		Assert.Equal(new[] { "profile_body\",\"2002", "profile_lhand\",\"1009", "profile_ohand1\",\"5005" }.Select(s => "[\"UpdateProfile\",\"8\",\"p1\",\"pw\",\"" + s + "\"]"), Sent());
		Assert.Equal(new[] { "8", "P8", "1001", "2002", "1003", "1009", "5005" }, chara.EquipedProfileUIDs[1].Take(7));
	}

	[Theory]
	[InlineData("1,2,3,4,5,6|7,8,9,10,11,12", new[] { 1f, 7f, 300f, 300f, 300f }, 0)]
	[InlineData("null", new[] { 300f, 300f, 300f, 300f, 300f }, 1)]
	public void TheServersProfileFillsThatProfileAndItsColours(string effects, float[] red, int sent)
	{
		// Asks for profile 8's head to be updated; the reply below carries the whole profile.
		SocketManagerV2.ZENRELORSockets.UpdateProfile("profile_head", "1011", "8");
		Frames(2);
		Reply("UpdateProfile", "[{\"profile_id\":\"8\",\"profile_name\":\"Tank\",\"profile_head\":\"1011\",\"profile_body\":\"1012\",\"profile_rhand\":\"1013\",\"profile_lhand\":\"1014\",\"profile_ohand1\":\"1015\",\"profile_ohand2\":\"null\",\"profile_ohand3\":\"null\",\"profile_ohand4\":\"null\",\"profile_effects\":\"" + effects + "\"}]");
		Assert.Equal(new[] { "8", "Tank", "1011", "1012", "1013", "1014", "1015", "null" }, chara.EquipedProfileUIDs[1].Take(8));
		// With effects "1,2,3,4,5,6|7,8,9,10,11,12" the red list takes the first value of each
		// group (1 and 7) and is padded with 300 to five entries; "null" gives five 300s.
		Assert.Equal(red, chara.EquipedProfileR[1]);
		Assert.Equal(new[] { "P7", "1001" }, chara.EquipedProfileUIDs[0].Skip(1).Take(2));
		// Only the "null" case expects one request sending default effects that start with six
		// 300s.
		Assert.Equal(sent, Sent().Count(r => r.Contains("\"profile_effects\",\"300,300,300,300,300,300|")));
	}
}
