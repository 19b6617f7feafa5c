// The lobby's options window as the saved scene hooks it: quality and resolution steps, save and cancel, mute, fullscreen, controller choice, the volume sliders, and the camera's effect options kept by ShadowController.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Hooks each control of the options window to GameOptionsSetup: the step buttons call its
	/// methods directly, save and cancel reach methods by name through SendMessage on the options
	/// object, and the camera gets the effect components plus a ShadowController holding every
	/// effect toggle.
	/// </summary>
	static void LobbyOptions(UI_NEW_CONTROLLER ui, GameOptionsSetup options)
	{
		GameObject window = ui.Options;
		options.QualityText = Label(window, "QualityText");
		Press(window, "QualityDown", "QUALITY -", options.previousQualityLevel);
		Press(window, "QualityUp", "QUALITY +", options.nextQualityLevel);
		options.ResolutionText = Label(window, "ResolutionText");
		Press(window, "ResolutionDown", "RES -", options.previousResolution);
		Press(window, "ResolutionUp", "RES +", options.nextResolution);
		options.ISFullScreen = OptionToggle(window, "ISFullScreen", "FULLSCREEN");
		options.ISmUTE = OptionToggle(window, "ISmUTE", "MUTE");
		// The toggle's new value is dropped; SetMuteAudio runs on every change, on and off alike.
		options.ISmUTE.onValueChanged.AddListener(on => options.SetMuteAudio());
		// The volume sliders span the mixer's decibels, as GameOptionsSetup sets the music one in Start.
		options.MusicSlider = Child(window, "MusicVolume", typeof(Slider)).GetComponent<Slider>();
		options.SfxSlider = Child(window, "SfxVolume", typeof(Slider)).GetComponent<Slider>();
		options.SfxSlider.minValue = -80f;
		options.SfxSlider.maxValue = 2f;
		GameObject controls = Child(window, "Controls", typeof(ToggleGroup));
		options.KeyboardController = OptionToggle(controls, "KeyboardController", "KEYBOARD");
		options.XBoxController = OptionToggle(controls, "XBoxController", "GAMEPAD");
		// Sharing one ToggleGroup ties keyboard and gamepad together, so switching one on switches
		// the other off.
		options.KeyboardController.group = options.XBoxController.group = controls.GetComponent<ToggleGroup>();
		options.KeyboardKeys = Child(window, "KeyboardKeys");
		options.XBoxKeys = Child(window, "XBoxKeys");
		// SendMessage finds SaveChanges and CancelChanges by name on any component of the options
		// object, so those methods need not be public.
		Press(window, "SaveChanges", "SAVE", () => options.SendMessage("SaveChanges"));
		Press(window, "CancelChanges", "CANCEL", () => options.SendMessage("CancelChanges"));

		// The lobby camera applies the saved effects; each option toggle saves its own.
		GameObject camera = roots.Find(r => r.name == "Main Camera");
		camera.AddComponent<AntialiasingAsPostEffect>();
		camera.AddComponent<SSAOPro>();
		// Two kinds of ShadowController meet here: this one on the camera gets a reference to
		// every toggle, while each EffectToggle call adds another on its own toggle with a single
		// flag set.
		ShadowController applied = camera.AddComponent<ShadowController>();
		applied.VIGNETTESCRIPT = camera.AddComponent<CC_FastVignette>();
		applied.SetToggle = EffectToggle(window, "Shadows", "SHADOWS", c => c.ShadowToggle = true);
		applied.Ssaoeffect = EffectToggle(window, "SSAO", "AMBIENT OCCLUSION", c => c.SsaoToggle = true);
		applied.Vignette = EffectToggle(window, "Vignette", "VIGNETTE", c => c.vignetteToggle = true);
		applied.Antializing = EffectToggle(window, "Antialiasing", "ANTIALIASING", c => c.antializing = true);
		// This is set before the next line because EffectToggle runs the flag lambda at once, and
		// that lambda copies applied.AutoRotatedSpeed; set any later, the toggle's controller
		// would keep null.
		applied.AutoRotatedSpeed = Child(window, "RotateSpeed", typeof(Slider)).GetComponent<Slider>();
		applied.AutoRotate = EffectToggle(window, "AutoRotate", "AUTO ROTATE", c => { c.AutoRotateB = true; c.AutoRotatedSpeed = applied.AutoRotatedSpeed; });
		applied.Playersname = EffectToggle(window, "PlayersName", "PLAYERS NAME", c => c.PlayerNameB = true);
		applied.Playerhealthbar = EffectToggle(window, "PlayerHealthBar", "PLAYER HEALTH BAR", c => c.PlayerHealthB = true);
		applied.Enemiehealthbar = EffectToggle(window, "EnemiesHealthBar", "ENEMIES HEALTH BAR", c => c.EnemiesHleathB = true);
		applied.ShakeCamera = EffectToggle(window, "ShakeCamera", "SHAKE CAMERA", c => c.ShakeCameraB = true);
		GameObject modes = Child(window, "CameraModes", typeof(ToggleGroup));
		applied.ClassicCamera = OptionToggle(modes, "ClassicCamera", "CLASSIC CAMERA");
		applied.ActionCamera = OptionToggle(modes, "ActionCamera", "ACTION CAMERA");
		// This is the same one-at-a-time grouping as the controls, so switching classic or action
		// camera on switches the other off.
		applied.ClassicCamera.group = applied.ActionCamera.group = modes.GetComponent<ToggleGroup>();
	}

	// A toggle with its label.
	static Toggle OptionToggle(GameObject parent, string name, string label)
	{
		// The label goes on a child named Text under the toggle object, not beside it.
		Toggle toggle = Child(parent, name, typeof(Toggle)).GetComponent<Toggle>();
		Label(toggle.gameObject, "Text", label);
		return toggle;
	}

	// An option toggle whose own ShadowController saves the preference its flag names.
	static Toggle EffectToggle(GameObject parent, string name, string label, System.Action<ShadowController> flag)
	{
		Toggle toggle = OptionToggle(parent, name, label);
		// The flag runs here, before the toggle is returned, so any field it reads must already be
		// set by the caller.
		flag(toggle.gameObject.AddComponent<ShadowController>());
		return toggle;
	}
}
