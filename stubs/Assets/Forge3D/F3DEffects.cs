// Stand-in for Forge3D Sci-Fi Effects: the pooled effects (projectile, beam, flamethrower), their despawn timer and the time source the pool hands them.
using UnityEngine;

public class F3DTime : MonoBehaviour
{
	public float timeScale = 1f;

	public float deltaTime => Time.deltaTime * timeScale;
}

// Sends the effect back to its pool (or switches it off) a while after it was spawned.
public class F3DDespawn : MonoBehaviour
{
	public F3DPool MyPool;
	public float DespawnDelay = 1f;
	F3DTime time;
	float left;
	bool counting;

	void OnSpawnedDespawn(F3DTime t)
	{
		time = t;
	}

	void OnSpawned(float value)
	{
		left = DespawnDelay;
		counting = true;
	}

	void Update()
	{
		if (!counting) return;
		left -= time != null ? time.deltaTime : Time.deltaTime;
		if (left <= 0f) Despawn();
	}

	public void Despawn()
	{
		counting = false;
		if (MyPool != null) MyPool.Despawn(transform);
		else gameObject.SetActive(false);
	}
}

// Flies forward at its velocity from where it was spawned.
public class F3DProjectile : MonoBehaviour
{
	public F3DFXController Controller;
	public float velocity = 30f;

	void Update()
	{
		transform.position += transform.forward * velocity * Time.deltaTime;
	}
}

public class F3DBeam : MonoBehaviour
{
	public F3DFXController Controller;
}

public class F3DFlameThrower : MonoBehaviour
{
	public F3DFXController Controller;
	public bool isRight;
}
