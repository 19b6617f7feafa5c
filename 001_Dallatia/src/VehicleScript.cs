using UnityEngine;

/// <summary>
/// A vehicle; Driver is the player driving it.
/// </summary>
public class VehicleScript : Photon.MonoBehaviour {

	public GameObject Driver;
}
