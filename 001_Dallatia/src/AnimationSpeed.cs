using UnityEngine;

public class AnimationSpeed : MonoBehaviour {
	public float animationspeed;
	public string animationname;
	// Use this for initialization
	void Start () {
		if(GetComponent<Animation>()==false){
			enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Reapplied every frame; a clip name absent from the component is skipped.
		if(GetComponent<Animation>()[animationname]){
			GetComponent<Animation>()[animationname].speed = animationspeed;
		}
	}
}
