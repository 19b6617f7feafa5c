using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A player without an account registers from the login level the start program builds and plays its tutorial: every step taken with the keys and the mouse, then CONTINUE to the lobby.
[Collection("Launchie")]
public class TutorialTests : LoginLevelTest
{
	private Tutorial lesson;

	// Runs frames until the lesson shows the step's hint.
	private void Step(int step)
	{
		for (int i = 0; i < 600 && (lesson.curStep != step || lesson.LoadingNextStep); i++)
			Engine.Frame();
		Assert.Equal(lesson.TutorialStepsDescription[step], lesson.TutorialText.text);
	}

	// Holds the key until the condition holds (or a minute of frames went by).
	private static void Hold(KeyCode key, Func<bool> until)
	{
		Input.SetKey(key, true);
		for (int i = 0; i < 3600; i++)
		{
			Engine.Frame();
			if (until())
				break;
		}
		Input.SetKey(key, false);
		Engine.Frame();
	}

	private static void Press(KeyCode key)
	{
		Hold(key, () => true);
	}

	[Fact]
	public void APlayerWithoutAccountRegistersTheCheckedNameWalksEveryTutorialStepAndContinuesToTheLobby()
	{
		SocketManagerV2 sockets = SocketManagerV2.ZENRELORSockets;
		socket = Scenes.Socket;
		socket.Deliver("check maintenance", "{\"message\":\"ok\",\"version\":\"\"}");
		Await("login request", 0);
		Assert.False(sockets.RegisterForm.activeSelf);

		socket.Deliver("login response", "[[{\"email\":\"null\"}]]");
		Frames(2);
		Assert.True(sockets.RegisterForm.activeSelf);
		Assert.False(sockets.RegisterButton.interactable);

		sockets.TestNickNameInput.text = "Ann";
		Scenes.Find("CHECK NAME").GetComponent<Button>().Press();
		Assert.Equal("[\"Ann\"]", socket.Emitted[Await("check nickname", 0)].data.ToString());
		socket.Deliver("check nickname", "[[{\"server_nickexists\":\"false\"}]]");
		Frames(2);
		Assert.Equal("NAME IS VALID", sockets.validText.text);

		UnityEngine.EventSystems.EventSystem.Click(sockets.RegisterButton.gameObject);
		Assert.Equal("[\"Register\",\"76561197960265729\",\"1234\",\"" + Application.platform + " Ann email\",\"Ann\"]", socket.Emitted[Await("register request", 0)].data.ToString());
		Assert.False(sockets.RegisterForm.activeSelf);

		// The login's answer as the register answer, then the data the client asks for (not the lobby's last request).
		Serve(Session.Skip(3).Take(9).Select(l => l.Replace("login response", "register response")));
		Frames(60);
		Assert.Equal("Tutorial", Application.loadedLevelName);
		lesson = UnityEngine.Object.FindObjectOfType<Tutorial>();
		Step(0);
		GameObject hero = PlayerScript.LocalPlayerScript.gameObject;
		Transform rig = GameObject.Find("Camera Rig").transform;

		Hold(KeyCode.W, () => lesson.LoadingNextStep);
		Assert.True(lesson.Distance > 10);
		Step(1);
		Press(KeyCode.Q);
		Assert.Equal(358, rig.eulerAngles.y, 1);
		Step(2);
		Input.SetKey(KeyCode.W, true);
		Frames(5);
		Press(KeyCode.LeftShift);
		Input.SetKey(KeyCode.W, false);
		Assert.True(PlayerScript.LocalPlayerScript.Dashed);
		Step(3);

		// The player aims at a crystal to the side and holds the left button until it breaks, then at the target until its health is low; key 1 and a left click place the Turret, then the target is shot until it dies.
		GameObject crystal = lesson.Crystals[0];
		Aim(crystal.transform.position);
		Hold(KeyCode.Mouse0, () => crystal == null);
		Step(4);
		Health target = lesson.EnemyTarget.GetComponent<Health>();
		Aim(target.transform.position);
		Hold(KeyCode.Mouse0, () => lesson.curStep == 5);
		Step(5);
		Press(KeyCode.Alpha1);
		GameObject turret = GameObject.Find("Turret");
		Assert.Equal("Untagged", turret.tag);
		Press(KeyCode.Mouse0);
		Assert.Equal("Player", turret.tag);
		Assert.Empty(errors);
		Step(6);
		Aim(target.transform.position);
		Hold(KeyCode.Mouse0, () => target == null);
		Step(7);
		Hold(KeyCode.W, () => Vector3.Distance(hero.transform.position, lesson.PickUp.transform.position) < 1);
		Press(KeyCode.F);
		// The server hands the picked item to the new player.
		Assert.Equal("PickItem", socket.Emitted.Last().data[0].str);
		Reply("PickItem", "[" + Item("1006", "Vest", "Armor_Body", "20100") + "]");
		Step(8);
		Assert.True(lesson.TutorialComplete.activeSelf);

		Scenes.Find("CONTINUE").GetComponent<Button>().Press();
		Frames(60);
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal("Ann", GameObject.Find("PlayerName").transform.Find("Text").GetComponent<Text>().text);
		Assert.Equal(5, CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf("1006"));
	}
}
