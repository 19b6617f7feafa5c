using UnityEngine;

public class TimeTest : MonoBehaviour {
    public float TimeTestV = 0f;
    public float TimeTestShow;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Total seconds since this component started updating.
        TimeTestV += Time.deltaTime;
        // Duration of the last frame only, e.g. about 0.016 at 60 fps.
        TimeTestShow = Time.deltaTime;
	}
}
