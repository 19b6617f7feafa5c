/*
 * Builds the launcher scene by hand in a fresh temporary working folder, then steps engine frames
 * until its state or drawn GUI text shows the expected outcome. The local server offers one patch
 * from 1.0 to 1.1, with release notes and a zip holding readme.txt. So version 1.0 sees a patch
 * and 1.1 does not. Dispose stops the server, resets the engine, restores the working folder and
 * deletes the temporary one.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// The launcher scene as the host builds it, driven frame by frame against the local update server.
[Collection("Launchie")]
public class LauncherSceneTests : IDisposable
{
	private readonly LocalServer server = new LocalServer();
	private readonly string oldDir = Environment.CurrentDirectory;

	public LauncherSceneTests()
	{
		Engine.Reset();
		Environment.CurrentDirectory = Directory.CreateTempSubdirectory("launcher").FullName;
		Launchie.Launchie.ConnectivityUrl = server.Url + "/";
		server.Add("/versions.txt", "1.0 1.1\n");
		server.Add("/1.0_1.1/release_notes.txt", "Fixed things.");
		server.Files["/1.0_1.1/patch.zip"] = LocalServer.Zip(("readme.txt", "new"));
	}

	public void Dispose()
	{
		server.Dispose();
		Engine.Reset();
		string dir = Environment.CurrentDirectory;
		Environment.CurrentDirectory = oldDir;
		Directory.Delete(dir, true);
	}

	private LaunchieGUI Scene(string version, Type errors)
	{
		GameObject go = new GameObject("Launchie");
		// Logic, GUI, the chosen error handler type and ErrorBehaviour share one object; only the
		// handler type differs between the error tests.
		LaunchieLogic logic = go.AddComponent<LaunchieLogic>();
		logic.updateUrl = server.Url;
		logic.currentVersion = version;
		LaunchieGUI gui = go.AddComponent<LaunchieGUI1>();
		go.AddComponent(errors);
		go.AddComponent<ErrorBehaviour>();
		return gui;
	}

	private bool FramesUntil(Func<bool> condition)
	{
		// Up to 1000 frames with 10 ms sleeps (about ten seconds), returning false on timeout so
		// the assertion fails instead of hanging.
		for (int i = 0; i < 1000; i++)
		{
			Engine.Frame();
			if (condition())
				return true;
			Thread.Sleep(10);
		}
		return false;
	}

	private static string Drawn()
	{
		return string.Join("\n", GUI.Drawn);
	}

	[Fact]
	public void PatchAvailableOffersDownloadWhichPatchesAndQuits()
	{
		LaunchieGUI gui = Scene("1.0", typeof(ErrorHandler3));
		Assert.True(FramesUntil(() => gui.getState() == GUIState.PATCHAVAIL));
		Assert.Contains("Version 1.1 is available.\nFixed things.", Drawn());
		GUI.PressButton("Download");
		Assert.True(FramesUntil(() => Engine.QuitRequested));
		Assert.Equal("new", File.ReadAllText("__patch/0/readme.txt"));
		string me = " " + Environment.ProcessId + " 0";
		// The download starts an external java process whose command line holds this process id
		// followed by 0; it is found through /proc and killed.
		Process.GetProcessesByName("java").Single(p => File.ReadAllText("/proc/" + p.Id + "/cmdline").Replace('\0', ' ').Contains(me)).Kill();
	}

	[Fact]
	public void NoPatchOffersStartWhichLoadsLevel1()
	{
		int level = -1;
		Engine.SceneLoaderByIndex = i => level = i;
		LaunchieGUI gui = Scene("1.1", typeof(ErrorHandler3));
		Assert.True(FramesUntil(() => gui.getState() == GUIState.NOPATCHAVAIL));
		GUI.PressButton("Start");
		Assert.True(FramesUntil(() => level == 1));
	}

	[Fact]
	public void ServerDownErrorIsShownThroughErrorHandler3()
	{
		server.Dispose();
		Scene("1.0", typeof(ErrorHandler3));
		Assert.True(FramesUntil(() => Drawn().Contains("Error:")));
		Engine.Frame();
		// With ErrorHandler3 the logic object is gone one frame after the error, while the error
		// text stays drawn.
		Assert.Null(UnityEngine.Object.FindObjectOfType<LaunchieLogic>());
		Assert.Contains("Error:", Drawn());
	}

	[Fact]
	public void ServerDownErrorIsDroppedByErrorHandler1()
	{
		server.Dispose();
		Scene("1.0", typeof(ErrorHandler1));
		Assert.True(FramesUntil(() => Drawn().Contains("Could not check for updates.")));
		Engine.Frame();
		// ErrorHandler1 shows its own message and leaves ErrorBehaviour's ex unset.
		Assert.Null(UnityEngine.Object.FindObjectOfType<ErrorBehaviour>().ex);
	}
}
