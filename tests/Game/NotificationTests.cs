using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Notices of a game (NotificationController): shown animated, and posted to every player's chat by the master client through RPCManager.
[Collection("Launchie")]
public class NotificationTests : SocialTest
{
	[Fact]
	public void ANoticeShowsAnimatedAndTheMasterPostsItToTheChat()
	{
		Link();
		PhotonNetwork.offlineMode = true;
		ChatController chat = Chat();
		Wired<RPCManager>("RPCManager", r => r.gameObject.AddComponent<PhotonView>());
		NotificationController notices = Wired<NotificationController>("Notifications");
		Frames(1);
		notices.ShowNotification("Boss ahead");
		Assert.Equal("Boss ahead", notices.NotificationTextFx.text);
		Assert.True(notices.NotificationTextFx.AnimationManager.Playing);
		Assert.Equal(new[] { "<color=yellow> Boss ahead </color>" }, chat.MessagesParty.Select(m => m.GetComponent<Text>().text));
	}
}
