using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

// The options menu steps through the screen sizes ResolutionManager (on the player's data object) offers, and applies the one chosen.
[Collection("Launchie")]
public class OptionsTests : GameTest
{
	private readonly GameOptionsSetup options;

	public OptionsTests()
	{
		Screen.SetResolution(1280, 720, true);
		Server();
		Make<ResolutionManager>(null, null, player.gameObject);
		Make<AudioController>("Music", null, new GameObject("Music", typeof(AudioSource)));
		options = Make<GameOptionsSetup>("Options", o =>
		{
			o.MasterAudio = new AudioMixer();
			o.QualityNames = QualitySettings.names;
			o.MusicSlider = New<Slider>();
			o.SfxSlider = New<Slider>();
			o.ISmUTE = New<Toggle>();
			o.ISFullScreen = New<Toggle>();
			o.XBoxController = New<Toggle>();
			o.KeyboardController = New<Toggle>();
			o.KeyboardKeys = new GameObject("Keys");
			o.XBoxKeys = new GameObject("Pad");
			o.ResolutionText = New<Text>();
			o.QualityText = New<Text>();
		});
		Frames(1);
	}

	private static T New<T>() where T : Component
	{
		return new GameObject(typeof(T).Name).AddComponent<T>();
	}

	private string Step(bool next)
	{
		if (next)
		{
			options.nextResolution();
		}
		else
		{
			options.previousResolution();
		}
		return options.ResolutionText.text;
	}

	[Fact]
	public void FullscreenStepsThroughEverySizeAndSavesTheChosenOne()
	{
		Assert.Equal(new[] { "1600 x 900", "1920 x 1080", "1920 x 1080", "1600 x 900", "1280 x 720", "1024 x 768", "1024 x 768" },
			new[] { true, true, true, false, false, false, false }.Select(Step));
		options.SendMessage("SaveChanges");
		Assert.Equal((1024, 768, true), (Screen.width, Screen.height, Screen.fullScreen));
	}

	[Fact]
	public void AWindowOffersOnlySizesSmallerThanTheScreen()
	{
		options.ISFullScreen.isOn = false;
		Assert.Equal(new[] { "1600 x 900", "1600 x 900", "1280 x 720", "1024 x 768" }, new[] { true, true, false, false }.Select(Step));
		options.SendMessage("SaveChanges");
		Assert.Equal((1024, 768, false), (Screen.width, Screen.height, Screen.fullScreen));
	}
}
