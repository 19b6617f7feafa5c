/*
 * Tints the attached GUIText's material with the inspector-set labelColor on Awake.
 */
using UnityEngine;

[RequireComponent (typeof (GUIText)) ]
public class GUIText_Color : MonoBehaviour {
	public Color labelColor;
	
	void Awake()
	{
		GetComponent<GUIText>().material.color = labelColor;
	}
}
