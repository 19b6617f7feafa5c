using UnityEngine;

public class WeaponPartcileGetColor : MonoBehaviour {


	public bool PartcileAura;

	public bool MainitemEmissive;
	// Use this for initialization
	void OnEnable () {
	
	}

	// Update is called once per frame
	void LateUpdate () {
	if(PartcileAura == true)
			{
				 // Copied every frame so the aura follows the grandparent Renderer's emission
				 // colour.
				 gameObject.GetComponent<ParticleSystem>().startColor = gameObject.transform.parent.parent.GetComponent<Renderer>().material.GetColor("_EmissionColor");
			}
	}
}
