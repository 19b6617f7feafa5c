/*
 * Keeps registered objects' transforms in step over Photon. On the sending side,
 * OnPhotonSerializeView writes each entry's position and rotation. On the receiving side, it reads
 * them into targets. Update then eases every object the local client doesn't own toward those
 * targets.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps registered objects' positions and rotations in step across the room: the owner of an
/// object's view sends them, the other clients move towards what they received at the object's
/// speeds.
/// </summary>
public class SyncAllPositionsRotations : Photon.MonoBehaviour {

	public static SyncAllPositionsRotations SyncObject;

	class Synced {
		public GameObject Obj;
		public bool Position, Rotation;
		public float PositionSpeed, RotationSpeed;
		public Vector3 TargetPosition;
		public Quaternion TargetRotation;
	}

	List<Synced> synced = new List<Synced>();

	void Awake () {
		SyncObject = this;
	}

	public void AddSyncObject (GameObject obj, bool position, bool rotation, float positionSpeed, float rotationSpeed) {
		// Registering the same object again replaces its entry, so each object is sent once per
		// serialize.
		synced.RemoveAll (s => s.Obj == obj);
		synced.Add (new Synced { Obj = obj, Position = position, Rotation = rotation, PositionSpeed = positionSpeed, RotationSpeed = rotationSpeed,
			TargetPosition = obj.transform.position, TargetRotation = obj.transform.rotation });
	}

	void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info) {
		// Both sides walk the list in the same order and read values by position, so sender and
		// receiver need matching registrations in matching order.
		synced.RemoveAll (s => s.Obj == null);
		foreach (Synced s in synced) {
			if (stream.isWriting) {
				stream.SendNext (s.Obj.transform.position);
				stream.SendNext (s.Obj.transform.rotation);
			} else {
				s.TargetPosition = (Vector3)stream.ReceiveNext ();
				s.TargetRotation = (Quaternion)stream.ReceiveNext ();
			}
		}
	}

	void Update () {
		foreach (Synced s in synced) {
			if (s.Obj == null || s.Obj.GetPhotonView () == null || s.Obj.GetPhotonView ().isMine)
				continue;
			// Lerp by deltaTime times speed closes a fixed share of the remaining gap each frame:
			// at speed 10 and 0.02 s, that is 20 percent.
			if (s.Position)
				s.Obj.transform.position = Vector3.Lerp (s.Obj.transform.position, s.TargetPosition, Time.deltaTime * s.PositionSpeed);
			if (s.Rotation)
				s.Obj.transform.rotation = Quaternion.Slerp (s.Obj.transform.rotation, s.TargetRotation, Time.deltaTime * s.RotationSpeed);
		}
	}
}
