// Stand-in for Forge3D Sci-Fi Effects (project-modified F3DFXController): while firing, spawns the weapon's effect from the pool at the next turret socket once per fire interval.
using System;
using UnityEngine;

public class F3DFXController : MonoBehaviour
{
	public enum SpecialEffects { None }
	public enum ValueTypes { Single }

	public SpecialEffects SpecialEffect;
	public ValueTypes SpecialValueType;
	public F3DFXType DefaultFXType;
	public Transform[] TurretSocket = new Transform[0];
	public int curSocket;
	float interval, wait;
	bool firing, pooled;

	public void Fire(float fireRate)
	{
		interval = fireRate;
		if (firing) return;
		firing = true;
		wait = 0f;
	}

	public void Stop()
	{
		firing = false;
	}

	void Update()
	{
		if (!firing) return;
		wait -= Time.deltaTime;
		if (wait > 0f) return;
		wait = interval;
		Shoot();
	}

	// The pool on this object holds the effects (built on the first shot); the one named after DefaultFXType is used, else its first. A projectile flies free; beams and flames stay on the socket.
	void Shoot()
	{
		F3DPool pool = GetComponent<F3DPool>();
		if (pool == null || pool.poolItems == null || pool.poolItems.Length == 0 || TurretSocket.Length == 0) return;
		if (!pooled) pool.SendMessage("StartSpanwing");
		pooled = true;
		curSocket = (curSocket + 1) % TurretSocket.Length;
		Transform socket = TurretSocket[curSocket];
		string type = DefaultFXType.ToString();
		Transform fx = Array.Find(pool.poolItems, t => t != null && t.name.Contains(type)) ?? pool.poolItems[0];
		pool.Spawn(fx, socket.position, socket.rotation, fx.GetComponent<F3DProjectile>() ? null : socket);
	}
}
