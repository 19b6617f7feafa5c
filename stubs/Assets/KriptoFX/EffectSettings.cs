// Stand-in for the KriptoFX Realistic Effects Pack: an effect flies to its Target and raises its collision event there, raises its deactivation event when switched off, and an on-hit effect adds its material to the hit object's renderer.
using System;
using UnityEngine;

public class CollisionInfo : EventArgs
{
}

public class EffectSettings : MonoBehaviour
{
	public event EventHandler<CollisionInfo> CollisionEnter;
	public event EventHandler EffectDeactivated;
	public GameObject Target;
	public float MoveSpeed = 10f;
	public float EffectRadius;
	public LayerMask LayerMask;
	bool arrived;

	public void OnCollisionHandler(CollisionInfo e)
	{
		CollisionEnter?.Invoke(this, e);
	}

	void OnEnable()
	{
		arrived = false;
	}

	void OnDisable()
	{
		EffectDeactivated?.Invoke(this, EventArgs.Empty);
	}

	void Update()
	{
		if (Target == null || arrived) return;
		Vector3 to = Target.transform.position;
		transform.position = Vector3.MoveTowards(transform.position, to, MoveSpeed * Time.deltaTime);
		if (transform.position != to) return;
		arrived = true;
		OnCollisionHandler(new CollisionInfo());
	}
}

public class AddMaterialOnHit : MonoBehaviour
{
	public Material Material;

	public void UpdateMaterial(Transform hit)
	{
		Renderer r = hit.GetComponentInChildren<Renderer>();
		if (r == null || Material == null) return;
		Material[] old = r.materials;
		var all = new Material[old.Length + 1];
		old.CopyTo(all, 0);
		all[old.Length] = Material;
		r.materials = all;
	}
}
