using UnityEngine;

[ExecuteInEditMode]
public class TextColorAnimCrossfade : MonoBehaviour {
	public Color ColorA;
	public Color ColorB;

    public float speed=1.0f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Maps sine from -1..1 into 0..1; speed 1 repeats every 6.28 seconds.
        float scale = (Mathf.Sin(Time.time* speed) + 1.0f) / 2.0f;
        GetComponent<UnityEngine.UI.Text>().color = Color.Lerp(ColorA, ColorB, scale);
	}
}
