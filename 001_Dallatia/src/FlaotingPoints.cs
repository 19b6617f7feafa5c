using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Floating numbers over a health bar: each SpawFloatPoint shows a text that rises and fades out.
/// PointPrefab is a Text object; without one a plain Text is made.
/// </summary>
public class FlaotingPoints : MonoBehaviour {

	public GameObject PointPrefab;
	public float RiseSpeed = 40f;
	public float LifeTime = 1f;

	public void SpawFloatPoint (string message, Color color) {
		GameObject point = PointPrefab ? (GameObject)Instantiate (PointPrefab) : new GameObject ("FloatPoint", typeof(Text));
		point.transform.SetParent (transform, false);
		point.SetActive (true);
		Text text = point.GetComponent<Text> ();
		text.text = message;
		text.color = color;
		StartCoroutine (Rise (point, text));
	}

	System.Collections.IEnumerator Rise (GameObject point, Text text) {
		for (float t = 0; t < LifeTime; t += Time.deltaTime) {
			point.transform.localPosition += Vector3.up * RiseSpeed * Time.deltaTime;
			Color c = text.color;
			c.a = 1f - t / LifeTime;
			text.color = c;
			yield return null;
		}
		Destroy (point);
	}
}
