// Stand-in for WH Camera Shake (Wei Hua): shakes the object's (camera's) local position for a while, fading out, then puts it back; the random shaker picks strength and length within ranges.
using UnityEngine;

public class WHCameraShake : MonoBehaviour
{
	public float duration = 0.4f;
	public float magnitude = 0.2f;
	float left, length, strength;
	Vector3 rest;

	public void doShake()
	{
		Shake(magnitude, duration);
	}

	protected void Shake(float amount, float time)
	{
		if (left <= 0f) rest = transform.localPosition;
		strength = amount;
		length = left = time;
	}

	void LateUpdate()
	{
		if (left <= 0f) return;
		left -= Time.deltaTime;
		if (left <= 0f)
		{
			transform.localPosition = rest;
			return;
		}
		float s = strength * left / length;
		transform.localPosition = rest + new Vector3(Random.Range(-s, s), Random.Range(-s, s), Random.Range(-s, s));
	}
}

public class WHCameraRandomShaker : WHCameraShake
{
	public float minMagnitude = 0.05f;
	public float maxMagnitude = 0.3f;
	public float minDuration = 0.2f;
	public float maxDuration = 0.6f;

	public void doRandomShake()
	{
		Shake(Random.Range(minMagnitude, maxMagnitude), Random.Range(minDuration, maxDuration));
	}
}
