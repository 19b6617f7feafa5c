// The scenes the game loads, as plain objects: what each scene file would hold for the scripts (managers, the objects they find by name or tag, the references they use), no art and no layout.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SocketIO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	static readonly Assembly Game = typeof(CharacterData).Assembly;
	static readonly List<GameObject> roots = new List<GameObject>();

	public static SocketIOComponent Socket => adminLink ? adminLink : SocketManagerV2.ZENRELORSockets ? SocketManagerV2.ZENRELORSockets.socket : null;

	// The settings that would reach other machines point at this one; level loads come here; the data files under Resources/ become the game's resources.
	public static void Setup(string probe)
	{
		Launchie.Launchie.ConnectivityUrl = probe;
		AdminManager.Host = "127.0.0.1";
		ConnectionStatus.ProbeUrl = Options.StatusProbe;
		Engine.SceneNames = new List<string> { "Launcher", "Login", "Lobby", "Mission", "Tutorial", "Admin" };
		Engine.SceneLoaderByIndex = Load;
		Engine.SceneLoaderByName = Load;
	}

	public static void Register()
	{
		string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
		foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
			Resources.Register(Path.ChangeExtension(Path.GetRelativePath(dir, file), null).Replace('\\', '/'), new TextAsset(File.ReadAllText(file)));
	}

	public static void Load(int level)
	{
		switch (level)
		{
			case 0: Launcher(); break;
			case 1: Login(); break;
			case 2: Lobby(); break;
			case 3: Mission(); break;
			case 4: Tutorial(); break;
			case 5: Admin(); break;
			default: Console.WriteLine("[host] there is no scene " + level); return;
		}
		Finish();
	}

	public static void Load(string name)
	{
		int level = Engine.SceneNames.IndexOf(name);
		if (level < 0)
			Console.WriteLine("[host] there is no scene " + name);
		else
			Load(level);
	}

	// Asks the engine for a level as the game does (by index or by name).
	public static void Jump(string level)
	{
		int n;
		if (int.TryParse(level, out n))
			Application.LoadLevel(n);
		else
			Application.LoadLevel(level);
	}

	public static GameObject Find(string nameOrLabel)
	{
		foreach (Selectable s in UnityEngine.Object.FindObjectsOfType<Selectable>())
			if (s.gameObject.activeInHierarchy && (s.name == nameOrLabel || s.GetComponentsInChildren<Text>().Any(t => t.text == nameOrLabel)))
				return s.gameObject;
		return GameObject.Find(nameOrLabel);
	}

	// The active UI: buttons, toggles and fields by name (and label), the bars with their values, the texts that say something and the tinted images.
	public static string Describe()
	{
		List<string> lines = new List<string>();
		foreach (Selectable s in UnityEngine.Object.FindObjectsOfType<Selectable>())
			if (s.gameObject.activeInHierarchy)
				lines.Add("[" + s.GetType().Name.ToLower() + (s.interactable ? "" : ", off") + "] " + s.name + (s is InputField f ? " = " + f.text : " " + string.Join(" ", s.GetComponentsInChildren<Text>().Select(t => t.text)))
					+ (s is Toggle g ? (g.isOn ? " = on" : " = off") : s is Slider l ? "= " + l.value + " (" + l.minValue + ".." + l.maxValue + ")" : ""));
		foreach (EnergyBar b in UnityEngine.Object.FindObjectsOfType<EnergyBar>())
			if (b.gameObject.activeInHierarchy)
				lines.Add("[bar] " + b.transform.parent?.name + "/" + b.name + " = " + b.valueCurrent + " (" + b.valueMin + ".." + b.valueMax + ")");
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
			if (t.gameObject.activeInHierarchy && t.text.Length > 0 && !t.GetComponentInParent<Selectable>())
				lines.Add("[text] " + t.name + ": " + t.text);
		// The visible images tinted other than white (the colour window's swatch images) with their colour.
		foreach (Image i in UnityEngine.Object.FindObjectsOfType<Image>())
			if (i.gameObject.activeInHierarchy && i.color != Color.white && i.color.a > 0 && !i.GetComponentInParent<Selectable>())
				lines.Add("[image] " + i.name + " = " + i.color);
		return string.Join("\n", lines);
	}

	static void Launcher()
	{
		GameObject go = Root("Launchie");
		LaunchieLogic logic = go.AddComponent<LaunchieLogic>();
		logic.updateUrl = Options.Url;
		logic.currentVersion = Options.Version;
		go.AddComponent(Type.GetType(Options.Gui + ", Assembly-CSharp", true));
		go.AddComponent(Type.GetType(Options.Errors + ", Assembly-CSharp", true));
		go.AddComponent<ErrorBehaviour>();
	}

	// A root object, inactive until the scene is finished so that every reference is set before Awake.
	static GameObject Root(string name, params Type[] types)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		foreach (Type t in types)
			go.AddComponent(t);
		roots.Add(go);
		return go;
	}

	static GameObject Child(GameObject parent, string name, params Type[] types)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		foreach (Type t in types)
			go.AddComponent(t);
		return go;
	}

	static Text Label(GameObject parent, string name, string text = "")
	{
		Text t = Child(parent, name, typeof(Text)).GetComponent<Text>();
		t.text = text;
		return t;
	}

	static Button Press(GameObject parent, string name, string label, Action click)
	{
		Button b = Child(parent, name, typeof(Image), typeof(Button)).GetComponent<Button>();
		Label(b.gameObject, "Text", label);
		b.onClick.AddListener(() => click());
		return b;
	}

	static InputField Field(GameObject parent, string name)
	{
		InputField f = Child(parent, name, typeof(Image), typeof(InputField)).GetComponent<InputField>();
		Label(f.gameObject, "Text");
		return f;
	}

	// A prefab: built inactive, taken out of the scene, then cloned by Instantiate.
	static GameObject Prefab(string path, Action<GameObject> build, params Type[] types)
	{
		GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		go.SetActive(false);
		foreach (Type t in types)
			go.AddComponent(t);
		build?.Invoke(go);
		foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
			Wire(mb);
		Resources.Register(path, go);
		go.SetActive(true);
		return go;
	}

	// Every script of the new roots gets what a scene file gives it, then the roots wake in order.
	static void Finish()
	{
		GameObject[] built = roots.ToArray();
		roots.Clear();
		foreach (GameObject go in built)
			foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
				Wire(mb);
		foreach (GameObject go in built)
			go.SetActive(true);
	}

	// As the engine deserializes a scene: strings, lists, arrays and plain serializable classes are never null; an engine object left unset here becomes a plain one named after its field, in a panel of its own (the game's own scripts are linked by the builders).
	public static void Wire(Component c)
	{
		for (Type t = c.GetType(); t != null && t.Assembly == Game; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || Unset.Contains(t.Name + "." + f.Name))
					continue;
				object v = f.GetValue(c);
				if (v == null || v is UnityEngine.Object o && !o)
					f.SetValue(c, Plain(f.FieldType, f.Name, c.gameObject));
				else if (f.FieldType.Assembly == Game && f.FieldType.IsClass && f.FieldType.IsSerializable)
					Fill(v);
			}
	}

	// References a scene leaves empty for the scripts to find or make at run time (another player's health bar), or leaves out (a body's hit effect, which a body without a network view cannot show).
	static readonly HashSet<string> Unset = new HashSet<string> { "CharacterData.Stats", "ChangeProfiles.ProfileUiHolder", "PlayerScript.SpawnPosition", "PlayerScript.LastRoomPosition", "Health.SecUIBar", "Health.HitParticle",
		// The player's buffs find the HUD's holder of their icons (BoostsHolder) when they wake.
		"BuffSkills.BuffsUIHolder",
		// ShadowController tests its toggles and slider for null: on the camera it mirrors the ones it is given, on an option toggle it saves what its flags say.
		"ShadowController.SetToggle", "ShadowController.Ssaoeffect", "ShadowController.Vignette", "ShadowController.VIGNETTESCRIPT", "ShadowController.Antializing", "ShadowController.AutoRotate", "ShadowController.AutoRotatedSpeed",
		"ShadowController.Playersname", "ShadowController.Playerhealthbar", "ShadowController.Enemiehealthbar", "ShadowController.ClassicCamera", "ShadowController.ActionCamera", "ShadowController.ShakeCamera" };

	static object Plain(Type type, string name, GameObject owner)
	{
		if (type == typeof(string))
			return string.Empty;
		if (type.IsArray)
			return Array.CreateInstance(type.GetElementType(), 0);
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			return Activator.CreateInstance(type);
		if (type == typeof(GameObject))
			return Child(Child(owner, name + " panel"), name);
		if (typeof(Component).IsAssignableFrom(type))
		{
			if (type.IsAbstract || type.Assembly == Game)
				return null;
			GameObject go = Child(Child(owner, name + " panel"), name);
			return type == typeof(Transform) ? go.transform : go.AddComponent(type);
		}
		if (typeof(UnityEngine.Object).IsAssignableFrom(type))
			return type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null ? null : Activator.CreateInstance(type, true);
		if (type.Assembly == Game && type.IsClass && type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null)
			return Fill(Activator.CreateInstance(type));
		return null;
	}

	// A plain serializable class as the engine deserializes it: no null strings, lists or nested classes.
	public static object Fill(object o)
	{
		foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			if (f.GetValue(o) == null && !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))
				f.SetValue(o, Plain(f.FieldType, f.Name, null));
		return o;
	}
}
