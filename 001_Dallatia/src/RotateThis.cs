/*
 * Turns this object every frame by speedRotate in degrees per second.
 */
using UnityEngine;

public class RotateThis : Photon.MonoBehaviour
{
	public Vector3 speedRotate;

	private void Update()
	{
		base.transform.Rotate(speedRotate * Time.deltaTime);
	}
}
