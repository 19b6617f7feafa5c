/*
 * Recolours every Light in the scene from the EnvSelection entry picked by SelectedEnv, sorting
 * lights by tag into environment lights and character lights. While enabled, LateUpdate rescans
 * the scene each frame and gives environment lights the environment colour with shadows off. It
 * then retags them OFFCHARDUNGEON and records them in retaggedLights. Awake resets the selection
 * and disables the component after two seconds. SetLighting and CallAgain reapply the current
 * selection later.
 */
using UnityEngine;
using System.Collections.Generic;

public class _DungeonLightController : MonoBehaviour {

public Light[] AllLights;
public Setup[] EnvSelection;

/// <summary>
/// Index into EnvSelection; a value outside its range throws once any light is processed.
/// </summary>
public int SelectedEnv;

/// <summary>
/// Lights retagged by LateUpdate; they still pass the filter in SetLighting and CallAgain, whereas
/// lights that already had the OFFCHARDUNGEON tag are skipped there.
/// </summary>
private HashSet<Light> retaggedLights = new HashSet<Light>();

[System.Serializable] 
public class EnvironmentSetups
{
public bool FogIsOn;
public FogMode FogModeScene;
public Color FogColor;
public float FogLength;
public Color LightColor;
public Color AmpientLightScene;
}
[System.Serializable] 
public class CharacterLightSetup
{
public Color CharacterLightScene;
public float CharacterLightDistance;
public float CharacterLightIntestiny;

}
[System.Serializable] 
public class Setup
{
public EnvironmentSetups LightsEnv;
public CharacterLightSetup LightsChar;
}
	

void Awake()
{
	SelectedEnv = 0;
	// Disabling stops LateUpdate, so the per-frame pass runs only for about the first two seconds.
	Invoke ("Deactivethis", 2);
}

public void Deactivethis()
{
	enabled = false;
}

public void SetLighting()
{
		
		AllLights = FindObjectsOfType(typeof(Light)) as Light[];
		
		foreach (Light light in AllLights)
	 {

				if (light.tag != "OFFCHARDUNGEON" || retaggedLights.Contains(light)) {
					
					if (light.tag != "CharacterLight" && light.tag != "OffBasicLight") {
					
						light.color = EnvSelection[SelectedEnv].LightsEnv.LightColor;
						light.shadows = LightShadows.None;

					}
					else
					{
				
				// Unlike LateUpdate, this branch leaves shadows unchanged.
				light.color = EnvSelection[SelectedEnv].LightsChar.CharacterLightScene;
				light.range = EnvSelection[SelectedEnv].LightsChar.CharacterLightDistance;
				light.intensity = EnvSelection[SelectedEnv].LightsChar.CharacterLightIntestiny;
					}
					
				}
		
		
		}
	
}

public void CallAgain()
{
	AllLights = FindObjectsOfType(typeof(Light)) as Light[];
		
		foreach (Light light in AllLights)
	 {
				
				if (light.tag != "OFFCHARDUNGEON" || retaggedLights.Contains(light)) {
					if (light.tag != "CharacterLight" && light.tag != "OffBasicLight") {
					
						light.color = EnvSelection[SelectedEnv].LightsEnv.LightColor;
						light.shadows = LightShadows.None;
						
					}
					else
					{
				
				light.color = EnvSelection[SelectedEnv].LightsChar.CharacterLightScene;
				light.range = EnvSelection[SelectedEnv].LightsChar.CharacterLightDistance;
				light.intensity = EnvSelection[SelectedEnv].LightsChar.CharacterLightIntestiny;
					}
					
				}

		
		}

}


public void LateUpdate()
{
AllLights = FindObjectsOfType(typeof(Light)) as Light[];
		
		foreach (Light light in AllLights)
	 {
				

				// A light tagged Untagged is recoloured and retagged here, so later frames skip
				// it; a CharacterLight keeps its tag and is rewritten every frame.
				if (light.tag != "OFFCHARDUNGEON") {
					
					if (light.tag != "CharacterLight" && light.tag != "OffBasicLight" && light.tag != "OffBasicLight") {
					
						light.color = EnvSelection[SelectedEnv].LightsEnv.LightColor;
						light.shadows = LightShadows.None;
						light.tag = "OFFCHARDUNGEON";
						retaggedLights.Add(light);
						
					}
					else
					{
				
				light.color = EnvSelection[SelectedEnv].LightsChar.CharacterLightScene;
				light.range = EnvSelection[SelectedEnv].LightsChar.CharacterLightDistance;
				light.intensity = EnvSelection[SelectedEnv].LightsChar.CharacterLightIntestiny;
				light.shadows = LightShadows.None;
					}
				}

		}
}
}
