using UnityEngine;

public class RandomTexture : MonoBehaviour {
	public Texture [] CharacterTexture;
	// Use this for initialization
	void Start () {
	
		// Picks one texture at start, so the array must not be empty.
		var rand = Random.Range(0,CharacterTexture.Length);
		GetComponent<Renderer>().material.mainTexture = CharacterTexture[rand];
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
