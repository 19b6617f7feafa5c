/*
 * Runs a networked laser turret. The master client picks a target among nearby "Player" and
 * "PlayerWeap" objects and sends its name to every client through the SetTarget RPC. It then aims
 * the Rotator and starts or stops the Shooter's firing effect as the target enters or leaves a
 * 30-degree cone. Other clients only turn the Rotator toward the target they were sent. Drops go
 * through ReSetTarget on all clients, and death goes through IsDead, which the master relays.
 */
using UnityEngine;

public class LaserTurretController : Photon.MonoBehaviour
{
	public GameObject Rotator;

	private GameObject MyTarget;

	public float MaxRange;

	public float Angle;

	private bool Shooting;

	public float Firerate = 0.2f;

	public GameObject Shooter;

	private int ConnectionsDestroyed;

	public bool GuildAreaItem;

	public System.Collections.Generic.List<float> LevelModifierByDiff = new System.Collections.Generic.List<float>();

	public float Damage = 10f;

	[PunRPC]
	private void SetTarget(string name)
	{
		// Targets are looked up by name, so an unknown name keeps the previous target.
		if (!GameObject.Find(name))
		{
			return;
		}
		GameObject target = GameObject.Find(name);
		MyTarget = target;
		// AddLock is sent only on the client that owns that player.
		if (target.GetComponent<PlayerScript>() && target.GetPhotonView().isMine)
		{
			target.SendMessage("AddLock", base.transform.name, SendMessageOptions.DontRequireReceiver);
		}
	}

	[PunRPC]
	private void ReSetTarget()
	{
		MyTarget = null;
		if (Shooting)
		{
			// The effect is stopped only if it was started, which keeps Shooting in step with the
			// Shooter.
			Shooter.GetComponent<F3DFXController>().Stop();
			Shooting = false;
		}
	}

	private void RemoveBufferedInstantiate()
	{
		Object.Destroy(base.gameObject);
	}

	[PunRPC]
	private void DestroyedAtClient()
	{
		ConnectionsDestroyed++;
		// Each call counts once, and when the count reaches the room's player count, this view's
		// buffered RPCs are removed.
		if (ConnectionsDestroyed >= PhotonNetwork.playerList.Length)
		{
			PhotonNetwork.RemoveRPCs(photonView);
		}
	}

	[PunRPC]
	private void IsDead()
	{
		if (Shooting)
		{
			ReSetTarget();
		}
		RemoveBufferedInstantiate();
		// On the master, IsDead is relayed to the others, who run it once without relaying.
		if (PhotonNetwork.isMasterClient)
		{
			ReSetTarget();
			photonView.RPC("IsDead", PhotonTargets.Others);
		}
		base.tag = "Enemy";
	}

	private void Awake()
	{
		int result3;
		// Diff is 1-based, so Diff "2" reads LevelModifierByDiff[1]. A modifier of 0 disables the
		// turret, and a modifier of 1.5 turns Damage 10 into 15.
		if (GuildAreaItem && PhotonNetwork.room.customProperties["GameType"].ToString() == "4" && int.TryParse(PhotonNetwork.room.customProperties["Diff"].ToString(), out result3))
		{
			if (LevelModifierByDiff[result3 - 1] == 0f)
			{
				base.gameObject.SetActive(false);
				return;
			}
			Damage = Damage * LevelModifierByDiff[result3 - 1];
			if (PhotonNetwork.isMasterClient)
			{
				GetComponent<Health>().SendMessage("ChangeHealth", GetComponent<Health>().CurHealth * LevelModifierByDiff[result3 - 1]);
			}
		}
	}

	private void Start()
	{
		// A viewID of 0 means the turret has no network view, so only registered turrets start the
		// Shooter and detach from their parent.
		if (photonView.viewID != 0)
		{
			Shooter.SendMessage("StartSpanwing");
			base.transform.parent = null;
		}
	}

	private void Update()
	{
		// Non-master clients only aim, and they keep the turret's own height.
		if (PhotonNetwork.isNonMasterClientInRoom)
		{
			if (MyTarget)
			{
				Rotator.transform.LookAt(new Vector3(MyTarget.transform.position.x, base.transform.position.y, MyTarget.transform.position.z));
			}
			return;
		}
		if ((Object)MyTarget == (Object)null)
		{
			// When both kinds are in range, each kind has an even chance. When neither is in
			// range, no target is set.
			if (RandomTarget.Targets.IsAnyTargetNear("Player", MaxRange, base.transform, true) && RandomTarget.Targets.IsAnyTargetNear("PlayerWeap", MaxRange, base.transform, true))
			{
				int num = Random.Range(0, 100);
				if (num < 50)
				{
					photonView.RPC("SetTarget", PhotonTargets.All, RandomTarget.Targets.RetTarget("Player", MaxRange, base.transform).name);
				}
				else
				{
					photonView.RPC("SetTarget", PhotonTargets.All, RandomTarget.Targets.RetTarget("PlayerWeap", MaxRange, base.transform).name);
				}
			}
			else if (RandomTarget.Targets.IsAnyTargetNear("Player", MaxRange, base.transform, true) && !RandomTarget.Targets.IsAnyTargetNear("PlayerWeap", MaxRange, base.transform, true))
			{
				photonView.RPC("SetTarget", PhotonTargets.All, RandomTarget.Targets.RetTarget("Player", MaxRange, base.transform).name);
			}
			else if (!RandomTarget.Targets.IsAnyTargetNear("Player", MaxRange, base.transform, true) && RandomTarget.Targets.IsAnyTargetNear("PlayerWeap", MaxRange, base.transform, true))
			{
				photonView.RPC("SetTarget", PhotonTargets.All, RandomTarget.Targets.RetTarget("PlayerWeap", MaxRange, base.transform).name);
			}
		}
		else if (MyTarget.tag == "Dead" || (MyTarget.GetComponent<Health>() && MyTarget.GetComponent<Health>().CurHealth <= 0f) || MyTarget.tag == "Invisible" || Vector3.Distance(base.transform.position, MyTarget.transform.position) > MaxRange * 1.25f)
		{
			// The target is dropped when it is dead, invisible or out of health. It is also
			// dropped past 1.25 × MaxRange, so with MaxRange 40 it is kept until 50.
			MyTarget.SendMessage("RemoveLock", base.transform.name, SendMessageOptions.DontRequireReceiver);
			photonView.RPC("ReSetTarget", PhotonTargets.All);
		}
		if (MyTarget)
		{
			Rotator.transform.LookAt(new Vector3(MyTarget.transform.position.x, MyTarget.transform.position.y, MyTarget.transform.position.z));
			Vector3 v = MyTarget.transform.position - Rotator.transform.position;
			Angle = Vector3.Angle(Rotator.transform.forward, v);
			// Vector3.Angle is unsigned, so this condition means within 30 degrees of the
			// Rotator's forward direction.
			if (Angle > -30f && Angle < 30f)
			{
				if (!Shooting)
				{
					Shooter.GetComponent<F3DPool>().CertainDamage = Damage;
					Shooter.GetComponent<F3DFXController>().Fire(Firerate);
					Shooting = true;
				}
			}
			else if (Shooting)
			{
				Shooter.GetComponent<F3DFXController>().Stop();
				Shooting = false;
			}
		}
	}
}
