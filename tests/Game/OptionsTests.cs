using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The lobby's options window (start program level 2 after the example login): quality, the screen sizes ResolutionManager (on the player's data object) offers, mute, volumes and the controller saved to the prefs file, and the camera's effects.
[Collection("Launchie")]
public class OptionsTests : GameTest
{
	public OptionsTests()
	{
		Screen.SetResolution(1280, 720, true);
		QualitySettings.currentLevel = QualityLevel.Fantastic;
		Lobby();
		Press("OPTIONS");
	}

	private static void Press(string label)
	{
		EventSystem.Click(Scenes.Find(label));
	}

	private static string Step(bool next)
	{
		Press(next ? "RES +" : "RES -");
		return GameObject.Find("ResolutionText").GetComponent<Text>().text;
	}

	[Fact]
	public void SaveAppliesQualityAndSizeAndSavesMuteVolumesAndTheController()
	{
		Press("QUALITY -");
		Assert.Equal("1600 x 900", Step(true));
		Press("MUTE");
		Scenes.Find("MusicVolume").GetComponent<Slider>().value = -20;
		Scenes.Find("SfxVolume").GetComponent<Slider>().value = -30;
		Press("GAMEPAD");
		Press("SAVE");
		Assert.Equal((QualityLevel.Beautiful, 5), (QualitySettings.currentLevel, PlayerPrefs.GetInt("Quality")));
		Assert.Equal((1600, 900, true), (Screen.width, Screen.height, Screen.fullScreen));
		// No gamepad is plugged in, so the keyboard stays the controller; the camera's options are saved after that check.
		Assert.Equal(("True", -20f, -30f, 0, true), (PlayerPrefs.GetString("ZENRELOR_SOUNDMUTE"), PlayerPrefs.GetFloat("ZENRELOR_MUSICVOLUME"), PlayerPrefs.GetFloat("ZENRELOR_SFXVOLUME"), PlayerPrefs.GetInt("UseController"), PlayerPrefs.HasKey("ZenreLorClassicCam")));
		Assert.True(AudioListener.pause);
	}

	[Fact]
	public void FullscreenStepsThroughEverySizeAndStopsAtBothEnds()
	{
		Assert.Equal(new[] { "1600 x 900", "1920 x 1080", "1920 x 1080", "1600 x 900", "1280 x 720", "1024 x 768", "1024 x 768" },
			new[] { true, true, true, false, false, false, false }.Select(Step));
	}

	[Fact]
	public void AWindowOffersOnlySizesSmallerThanTheScreen()
	{
		Press("FULLSCREEN");
		Assert.Equal(new[] { "1600 x 900", "1600 x 900", "1280 x 720", "1024 x 768" }, new[] { true, true, false, false }.Select(Step));
		Press("SAVE");
		Assert.Equal((1024, 768, false), (Screen.width, Screen.height, Screen.fullScreen));
	}

	// Each effect toggle saves only its own preference (the camera modes only the camera saves), and the lobby camera applies them.
	[Fact]
	public void EachEffectToggleSavesItsOwnPreferenceAndTheCameraAppliesThem()
	{
		Press("SHADOWS");
		Press("ANTIALIASING");
		Press("CLASSIC CAMERA");
		Press("SAVE");
		Frames(1);
		Assert.Equal((1, 0, 1, 1), (PlayerPrefs.GetInt("ZenreLorShadows"), PlayerPrefs.GetInt("DnRVIGNETTE"), PlayerPrefs.GetInt("ZenreLorAntializing"), PlayerPrefs.GetInt("ZenreLorClassicCam")));
		GameObject camera = GameObject.Find("Main Camera");
		Assert.Equal((40f, true, false), (QualitySettings.shadowDistance, camera.GetComponent<AntialiasingAsPostEffect>().enabled, camera.GetComponent<CC_FastVignette>().enabled));
	}
}
