using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Notices of a game (NotificationController) in the start program's mission: shown animated, and posted to every player's chat by the master client through RPCManager.
[Collection("Launchie")]
public class NotificationTests : SocialTest
{
	[Fact]
	public void ANoticeShowsAnimatedAndTheMasterPostsItToTheChat()
	{
		Social();
		Mission();
		NotificationController notices = DungeonStats.DunStats.GetComponent<NotificationController>();
		notices.ShowNotification("Boss ahead");
		Assert.Equal("Boss ahead", notices.NotificationTextFx.text);
		Assert.True(notices.NotificationTextFx.AnimationManager.Playing);
		Assert.Contains("<color=yellow> Boss ahead </color>", ChatController.Chat.MessagesParty.Select(m => m.GetComponent<Text>().text));
	}
}
