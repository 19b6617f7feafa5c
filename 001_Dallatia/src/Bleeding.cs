using UnityEngine;

/// <summary>
/// Bleeding on a player: deals damage every second until StopBleeding's time has passed, then
/// removes itself.
/// </summary>
public class Bleeding : MonoBehaviour {

	public float damage;
	public float TickTime = 1f;
	float nextTick;

	void Start () {
		nextTick = TickTime;
	}

	void Update () {
		nextTick -= Time.deltaTime;
		if (nextTick > 0)
			return;
		nextTick += TickTime;
		if (GetComponent<Health> ())
			GetComponent<Health> ().GetDamaged (damage);
	}

	void StopBleeding (float duration) {
		Destroy (this, duration);
	}
}
