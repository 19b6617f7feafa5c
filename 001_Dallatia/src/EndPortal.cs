/*
 * The exit portal stays invisible until EnablePortal shows its mesh. When the local player enters
 * and the exit requirements are met, it ends the level, tells the other clients, ends the exit
 * event and asks for the main mission reward. SendEnding stops the ending from running twice.
 */
using UnityEngine;

public class EndPortal : MonoBehaviour
{
	public bool SendEnding;

	private void OnEnable()
	{
		base.gameObject.name = "TheExitPortal";
		GetComponent<MeshRenderer>().enabled = false;
	}

	private void EnablePortal()
	{
		GetComponent<MeshRenderer>().enabled = true;
	}

	private void OnTriggerEnter(Collider other)
	{
		if (SendEnding)
		{
			return;
		}
		// Only the local player's own PlayerScript counts here, so each client can end the level
		// only through its own player.
		if ((bool)other.gameObject.GetComponent<PlayerScript>() && other.gameObject.GetComponent<PlayerScript>() == PlayerScript.LocalPlayerScript && EventsController.Events.CompletedExitEventRequirements())
		{
			PhotonServerManager.MyServerManager.SendMessage("EndedLevel");
			Exit.MyExit.SendMessage("FinishedNet");
			SendEnding = true;
			// This asks the other clients to run SendEndToOthersDead.
			RPCManager.RPCS.AddRPC(base.gameObject.name, PhotonTargets.Others, "SendEndToOthersDead");
			EventsController.Events.EndExitEvent();
			LootV2.TheLootSystem.SendMessage("MainMissionReward");
		}
	}

	private void SendEndToOthersDead()
	{
		// Other players end the level here only if their own player is tagged "Dead" and CurDeaths
		// is zero.
		if (PlayerScript.LocalPlayerScript != null && PlayerScript.LocalPlayerScript.gameObject.tag == "Dead" && PointSystem.Points.CurDeaths == 0 && !SendEnding)
		{
			PhotonServerManager.MyServerManager.SendMessage("EndedLevel");
			Exit.MyExit.SendMessage("FinishedNet");
			SendEnding = true;
		}
	}
}
