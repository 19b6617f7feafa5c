/*
 * Declares a component whose Start and Update methods are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectionModeUI : MonoBehaviour {

    void Start () {
	
	}
	
	void Update () {
	
	}
}
