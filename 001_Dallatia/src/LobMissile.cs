using UnityEngine;

/// <summary>
/// A missile lobbed in an arc from where it is to a target point; it explodes there
/// (AssignDamage sets its damage; "Explode" is sent when it lands).
/// </summary>
public class LobMissile : MonoBehaviour {

	public float FlightTime = 1.5f;
	public float ArcHeight = 5f;
	public float Damage;
	Vector3 start;
	Vector3 target;
	float elapsed = -1f;

	public void MissileLocal (Vector3 Target) {
		start = transform.position;
		target = Target;
		elapsed = 0f;
	}

	void AssignDamage (float dmg) {
		Damage = dmg;
	}

	void Update () {
		if (elapsed < 0f)
			return;
		elapsed += Time.deltaTime;
		float t = Mathf.Clamp01 (elapsed / FlightTime);
		transform.position = Vector3.Lerp (start, target, t) + Vector3.up * ArcHeight * 4f * t * (1f - t);
		if (t >= 1f) {
			elapsed = -1f;
			gameObject.SendMessage ("Explode", SendMessageOptions.DontRequireReceiver);
			Destroy (gameObject);
		}
	}
}
