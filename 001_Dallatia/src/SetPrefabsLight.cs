using UnityEngine;

/// <summary>
/// Runs in edit mode too, so shadows are also turned off in the editor.
/// </summary>
[ExecuteInEditMode]
public class SetPrefabsLight : MonoBehaviour {



	public Light[] AllLights;



	// Use this for initialization
	void Start () {


	}
	
	// Update is called once per frame
	void Update () {
		
		// Searches the scene every frame, so lights added later also lose their shadows.
		AllLights = FindObjectsOfType(typeof(Light)) as Light[];
		
		foreach(Light light in AllLights)
		{
			light.shadows = LightShadows.None;
		}
	}
}
