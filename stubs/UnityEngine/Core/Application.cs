// Stand-in for the Unity engine: Application, SceneManager, Screen, Cursor, SystemInfo.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, PS4 = 25, XboxOne = 27, Switch = 32 }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress stays at 0.9 until done, whereas Unity reports it rising from 0.
		/// </summary>
		public float progress => isDone ? 1f : 0.9f;
		/// <summary>
		/// This is ignored here; in Unity, false keeps a loaded scene from activating until it is
		/// set back to true.
		/// </summary>
		public bool allowSceneActivation { get; set; } = true;
	}

	public static partial class Application
	{
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static RuntimePlatform platform =>
			RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer :
			RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
		public static string dataPath => AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
		/// <summary>
		/// This is the same folder as dataPath here; in Unity it is a separate writable per-user
		/// folder.
		/// </summary>
		public static string persistentDataPath => dataPath;
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isLoadingLevel { get; internal set; }
		public static void LoadLevel(int index) => Engine.RequestScene(index);
		public static void LoadLevel(string name) => Engine.RequestScene(name);
		public static AsyncOperation LoadLevelAsync(int index) { Engine.RequestScene(index); return Engine.pendingLoad = new AsyncOperation(); }
		public static AsyncOperation LoadLevelAsync(string name) { Engine.RequestScene(name); return Engine.pendingLoad = new AsyncOperation(); }
		public static void Quit() => Engine.Quit();
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) => Application.LoadLevel(sceneBuildIndex);
		public static void LoadScene(string sceneName) => Application.LoadLevel(sceneName);
		public static Scene GetActiveScene() => new Scene { name = Application.loadedLevelName, buildIndex = Application.loadedLevel };
	}
}

namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
		public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
	}

	public static partial class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static bool fullScreen { get; set; }
		public static Resolution currentResolution { get; set; } = new Resolution { width = 1920, height = 1080, refreshRate = 60 };
		public static Resolution[] resolutions { get; set; } =
		{
			new Resolution { width = 1024, height = 768, refreshRate = 60 }, new Resolution { width = 1280, height = 720, refreshRate = 60 },
			new Resolution { width = 1600, height = 900, refreshRate = 60 }, new Resolution { width = 1920, height = 1080, refreshRate = 60 },
		};
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
		public static CursorLockMode lockState { get; set; }
	}

	public static class SystemInfo
	{
		public static bool supportsImageEffects => false;
	}
}
