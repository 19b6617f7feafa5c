using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On a room slot's name and level labels (p1_name, p1_lvl ...): the selection room hands each its text with ChangeName.
/// </summary>
public class NameLabel : MonoBehaviour {

	void ChangeName (string newText) {
		GetComponent<Text> ().text = newText;
	}
}
