/*
 * Each time the object is enabled, it snaps to StartedScale and then tweens to EndScale over
 * ScaleTime.
 */
using UnityEngine;

public class TweenScaleSet : MonoBehaviour {

	public Vector3 StartedScale;
	public Vector3 EndScale;
	public float ScaleTime;

	void OnEnable(){
		transform.localScale = StartedScale;
		iTween.ScaleTo (gameObject, EndScale, ScaleTime);
	}
}
