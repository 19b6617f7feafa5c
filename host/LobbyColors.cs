// The profile window's colour window as the saved scene holds it: per worn piece (head, body, shoulder, left and right weapon) the swatch images the inventory fills with the piece's colours, the swatch buttons that tint it (main colour or glow) and its reset; COLORS opens it, its CLOSE saves the colours, RESET ALL puts every piece back.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static readonly string[] ColorSlots = { "Head", "Body", "Shoulder", "LWeapon", "RWeapon" };
	static readonly string[] SwatchNames = { "Red", "Green", "Blue", "Yellow" };
	static readonly Color[] SwatchColors = { Color.red, Color.green, Color.blue, Color.yellow };

	static void LobbyColors(UI_NEW_CONTROLLER ui, Inventory inventory)
	{
		GameObject window = inventory.ColorizeWindow = Child(ui.Profiles, "ColorizeWindow");
		Press(ui.Profiles, "Colorize", "COLORS", () => window.SetActive(true));
		foreach (string slot in ColorSlots)
		{
			GameObject row = Child(window, slot);
			// The piece's colours as the inventory shows them (hidden while the piece has its own).
			typeof(Inventory).GetField(slot + "Main").SetValue(inventory, Child(row, slot + "Main", typeof(Image)).GetComponent<Image>());
			typeof(Inventory).GetField(slot + "Emissive").SetValue(inventory, Child(row, slot + "Emissive", typeof(Image)).GetComponent<Image>());
			foreach (bool glow in new[] { false, true })
				for (int i = 0; i < SwatchNames.Length; i++)
				{
					Button swatch = Child(row, slot + (glow ? "Glow" : "") + SwatchNames[i], typeof(Image), typeof(Button), typeof(ColorizeButton)).GetComponent<Button>();
					swatch.GetComponent<Image>().color = SwatchColors[i];
					ColorizeButton tint = swatch.GetComponent<ColorizeButton>();
					tint.Emissive = glow;
					typeof(ColorizeButton).GetField(slot).SetValue(tint, true);
					swatch.onClick.AddListener(tint.ChangeColor);
				}
			Button reset = Child(row, slot + "Reset", typeof(Image), typeof(Button), typeof(ResetColorizeButton)).GetComponent<Button>();
			Label(reset.gameObject, "Text", "RESET");
			typeof(ResetColorizeButton).GetField(slot).SetValue(reset.GetComponent<ResetColorizeButton>(), true);
			reset.onClick.AddListener(reset.GetComponent<ResetColorizeButton>().ResetSelectedColor);
		}
		Press(window, "ResetColors", "RESET ALL", () => inventory.SendMessage("ResetColors"));
		Press(window, "CloseColorize", "CLOSE", () =>
		{
			inventory.SendMessage("SaveColors");
			window.SetActive(false);
		});
		window.SetActive(false);
	}
}
