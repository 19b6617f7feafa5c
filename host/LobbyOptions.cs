// The lobby's options window as the saved scene hooks it: quality and resolution steps, save and cancel, mute, fullscreen, controller choice, the volume sliders, and the camera's effect options kept by ShadowController.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void LobbyOptions(UI_NEW_CONTROLLER ui, GameOptionsSetup options)
	{
		GameObject window = ui.Options;
		options.QualityText = Label(window, "QualityText");
		Press(window, "QualityDown", "QUALITY -", options.previousQualityLevel);
		Press(window, "QualityUp", "QUALITY +", options.nextQualityLevel);
		options.ResolutionText = Label(window, "ResolutionText");
		Press(window, "ResolutionDown", "RES -", options.previousResolution);
		Press(window, "ResolutionUp", "RES +", options.nextResolution);
		options.ISFullScreen = Check(window, "ISFullScreen", "FULLSCREEN");
		options.ISmUTE = Check(window, "ISmUTE", "MUTE");
		options.ISmUTE.onValueChanged.AddListener(on => options.SetMuteAudio());
		// The volume sliders span the mixer's decibels, as GameOptionsSetup sets the music one in Start.
		options.MusicSlider = Child(window, "MusicVolume", typeof(Slider)).GetComponent<Slider>();
		options.SfxSlider = Child(window, "SfxVolume", typeof(Slider)).GetComponent<Slider>();
		options.SfxSlider.minValue = -80f;
		options.SfxSlider.maxValue = 2f;
		GameObject controls = Child(window, "Controls", typeof(ToggleGroup));
		options.KeyboardController = Check(controls, "KeyboardController", "KEYBOARD");
		options.XBoxController = Check(controls, "XBoxController", "GAMEPAD");
		options.KeyboardController.group = options.XBoxController.group = controls.GetComponent<ToggleGroup>();
		options.KeyboardKeys = Child(window, "KeyboardKeys");
		options.XBoxKeys = Child(window, "XBoxKeys");
		Press(window, "SaveChanges", "SAVE", () => options.SendMessage("SaveChanges"));
		Press(window, "CancelChanges", "CANCEL", () => options.SendMessage("CancelChanges"));

		// The lobby camera applies the saved effects; each option toggle saves its own.
		GameObject camera = roots.Find(r => r.name == "Main Camera");
		camera.AddComponent<AntialiasingAsPostEffect>();
		camera.AddComponent<SSAOPro>();
		ShadowController applied = camera.AddComponent<ShadowController>();
		applied.VIGNETTESCRIPT = camera.AddComponent<CC_FastVignette>();
		applied.SetToggle = Saves(window, "Shadows", "SHADOWS", c => c.ShadowToggle = true);
		applied.Ssaoeffect = Saves(window, "SSAO", "AMBIENT OCCLUSION", c => c.SsaoToggle = true);
		applied.Vignette = Saves(window, "Vignette", "VIGNETTE", c => c.vignetteToggle = true);
		applied.Antializing = Saves(window, "Antialiasing", "ANTIALIASING", c => c.Antializing = c.GetComponent<Toggle>());
		applied.AutoRotatedSpeed = Child(window, "RotateSpeed", typeof(Slider)).GetComponent<Slider>();
		applied.AutoRotate = Saves(window, "AutoRotate", "AUTO ROTATE", c => { c.AutoRotateB = true; c.AutoRotatedSpeed = applied.AutoRotatedSpeed; });
		applied.Playersname = Saves(window, "PlayersName", "PLAYERS NAME", c => c.PlayerNameB = true);
		applied.Playerhealthbar = Saves(window, "PlayerHealthBar", "PLAYER HEALTH BAR", c => c.PlayerHealthB = true);
		applied.Enemiehealthbar = Saves(window, "EnemiesHealthBar", "ENEMIES HEALTH BAR", c => c.EnemiesHleathB = true);
		applied.ShakeCamera = Saves(window, "ShakeCamera", "SHAKE CAMERA", c => c.ShakeCameraB = true);
		GameObject modes = Child(window, "CameraModes", typeof(ToggleGroup));
		applied.ClassicCamera = Check(modes, "ClassicCamera", "CLASSIC CAMERA");
		applied.ActionCamera = Check(modes, "ActionCamera", "ACTION CAMERA");
		applied.ClassicCamera.group = applied.ActionCamera.group = modes.GetComponent<ToggleGroup>();
	}

	// A toggle with its label.
	static Toggle Check(GameObject parent, string name, string label)
	{
		Toggle toggle = Child(parent, name, typeof(Toggle)).GetComponent<Toggle>();
		Label(toggle.gameObject, "Text", label);
		return toggle;
	}

	// An option toggle whose own ShadowController saves the preference its flag names.
	static Toggle Saves(GameObject parent, string name, string label, System.Action<ShadowController> flag)
	{
		Toggle toggle = Check(parent, name, label);
		flag(toggle.gameObject.AddComponent<ShadowController>());
		return toggle;
	}
}
