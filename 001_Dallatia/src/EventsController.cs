/*
 * Tracks a dungeon's main exit mission and a secondary challenge, drives their HUD text, icons and
 * completion colours, and keeps Photon room members in step. The master client picks the exit
 * event in Start or ResetEvents, writes its number to the room's "Event" custom property and sends
 * SetTimeOfExitEvent buffered to the others, while non-master clients copy that property back
 * every LateUpdate. Target objects register through AddMainTarget, and progress arrives through
 * AddExitEventGone until the done count reaches the required count. Each client rolls its own
 * secondary challenge, scaled by player level, and feeds it through AddToSecondaryEvent. Awake
 * sets the static Events reference that Start reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class EventsController : Photon.MonoBehaviour
{
	/// <summary>
	/// Each value indexes the ExitEvent* lists directly, so those lists hold an entry at index 0
	/// for None and the numbers here must match list order.
	/// </summary>
	public enum ExitEvent
	{
		None = 0,
		SpawnBoss = 1,
		Escort = 2,
		DestroyTheField = 3,
		EscortCaptain = 4,
		SaveMiners = 5,
		CollectRobotParts = 6,
		CollectCrystals = 7,
		Protect = 8,
		EnableGenerators = 9,
		DestroyGenerators = 10,
		ProtectBase = 11,
		DataCollector = 12
	}

	/// <summary>
	/// These values are one-based: the SecEvent* lists are read at value minus one, so
	/// MySecondaryEvent must not be None when the challenge methods run.
	/// </summary>
	public enum SecondaryEvents
	{
		None = 0,
		Criticals = 1,
		DealsDamage = 2,
		GetDamage = 3,
		CollectCrystals = 4,
		CollectGreen_Crystal = 5,
		CollectRed_Crystal = 6,
		CollectOrange_Crystal = 7,
		CollectBlue_Crystal = 8,
		Untouchable = 9,
		SameProfile = 10,
		NoSkillUse = 11
	}

	/// <summary>
	/// Set in Awake; Start and other objects reach this instance through it.
	/// </summary>
	public static EventsController Events;

	public Text MainEventText;

	public GameObject Bar;

	public Text MainEventMissionTitle;

	public Text MainEventMissionDesc;

	public Image MainMissionIcon;

	public Text ChallengeEventMissionTitle;

	public Text ChallengeEventMissionDesc;

	public Image ChallengeMissionIcon;

	/// <summary>
	/// True where the event counts several targets and shows "done/total", false where it shows a
	/// single line of text.
	/// </summary>
	public List<bool> ExitEventMulti = new List<bool>();

	public List<string> ExitEventTitle = new List<string>();

	public List<string> ExitEventBigDesc = new List<string>();

	public List<string> ExitEventDesc = new List<string>();

	public List<string> ExitEventDescEnd = new List<string>();

	public List<Sprite> ExitEventIcons = new List<Sprite>();

	/// <summary>
	/// Zero lets an exit event appear in any dungeon category; any other value must equal
	/// CategoryOfDungeonId + 1 for the random pickers to accept it.
	/// </summary>
	public List<int> TypeOfDunegonOfExit = new List<int>();

	public ExitEvent MyExitEvent;

	/// <summary>
	/// Required count; TimeOfExitEventGone is the count done so far.
	/// </summary>
	public int TimeOfExitEvent;

	private int TimeOfExitEventGone;

	private bool ExitEventCompleted;

	public List<string> SecEventBigDesc = new List<string>();

	public List<string> SecEventDesc = new List<string>();

	public List<string> SecEventDescEnd = new List<string>();

	public List<string> SecEventTitle = new List<string>();

	public List<Sprite> SecEventIcons = new List<Sprite>();

	/// <summary>
	/// Base target of each challenge. A zero base marks a challenge with no counter: any call to
	/// AddToSecondaryEvent fails it.
	/// </summary>
	public List<int> SecEventAmmount = new List<int>();

	public List<int> SecEventAmmountByLevel = new List<int>();

	/// <summary>
	/// True means the counter climbs from 0 to the maximum; false means it starts at the maximum
	/// and the challenge fails when it falls to 0.
	/// </summary>
	public List<bool> SecEventOver = new List<bool>();

	public SecondaryEvents MySecondaryEvent;

	private int CurValueOfSecondaryEvent;

	private int MaxValueOfSecondaryEventGone;

	public Text SecEventText;

	public Image SecEventBar;

	private bool SecEventCompleted;

	/// <summary>
	/// Objects registered by AddMainTarget; for multi-target events their count is the required
	/// count.
	/// </summary>
	private List<GameObject> MainTargets = new List<GameObject>();

	public Image CompleteSecEventImage;

	public Image CompleteExitEventImage;

	/// <summary>
	/// With a multi-target event just assigned and no target registered yet, both counts are 0, so
	/// this returns true.
	/// </summary>
	public bool CompletedExitEventRequirements()
	{
		return TimeOfExitEvent <= TimeOfExitEventGone;
	}

	public bool CompletedExitEvent()
	{
		return ExitEventCompleted;
	}

	/// <summary>
	/// Waits one frame at a time until the room exists, hides the mission panels, and stops for
	/// GameType "2". Only the master client picks the exit event. An event of 0 means random: the
	/// endless picker for GameType "5", otherwise the field-excluding picker. A fixed event is
	/// still replaced by the endless picker in GameType "5". The secondary challenge is rolled on
	/// every client.
	/// </summary>
	private IEnumerator Start()
	{
		do
		{
			yield return null;
		}
		while (PhotonNetwork.room == null);
		Events.MainEventText.transform.parent.parent.parent.gameObject.SetActive(false);
		Events.MainEventText.transform.parent.parent.gameObject.SetActive(false);
		Events.SecEventText.transform.parent.parent.gameObject.SetActive(false);
		if (PhotonNetwork.room.customProperties["GameType"].ToString() == "2")
		{
			yield break;
		}
		int SelExitEventId;
		if (int.TryParse(PhotonNetwork.room.customProperties["Event"].ToString(), out SelExitEventId) && PhotonNetwork.isMasterClient)
		{
			if (SelExitEventId == (int)ExitEvent.None)
			{
				// Delays the random pick by at least one frame.
				yield return new WaitForSeconds(0.0001f);
				if (PhotonNetwork.room.customProperties["GameType"].ToString() == "5")
				{
					SelectRandomExitEventEndless();
				}
				else
				{
					SelectRandomExitEventExceptField();
				}
			}
			else if (PhotonNetwork.room.customProperties["GameType"].ToString() == "5")
			{
				SelectRandomExitEventEndless();
			}
			else
			{
				AssignExitEvent((ExitEvent)SelExitEventId);
			}
		}
		SelectSecondaryEvent();
	}

	/// <summary>
	/// Counting-up challenges add the value, clamp at the maximum and complete. Counting-down
	/// challenges subtract and fail at zero: with maximum 50, a hit of 20 shows "desc : 30/50" and
	/// a further 30 fails. Once SecEventCompleted is set, calls are ignored. Failing does not set
	/// it, so later calls fail again.
	/// </summary>
	public void AddToSecondaryEvent(int value)
	{
		if (!SecEventCompleted)
		{
			if (SecEventOver[(int)(MySecondaryEvent - 1)])
			{
				if (SecEventAmmount[(int)(MySecondaryEvent - 1)] == 0)
				{
					CurValueOfSecondaryEvent = 0;
					SecEventText.text = "<color=red>FAILED CHALLENGE</color>";
					FailSecEvent();
				}
				else
				{
					CurValueOfSecondaryEvent += value;
					if (CurValueOfSecondaryEvent >= MaxValueOfSecondaryEventGone)
					{
						CurValueOfSecondaryEvent = MaxValueOfSecondaryEventGone;
						EndSecEvent();
					}
					SecEventText.text = SecEventDesc[(int)(MySecondaryEvent - 1)] + " : " + CurValueOfSecondaryEvent + "/" + MaxValueOfSecondaryEventGone;
				}
			}
			else if (SecEventAmmount[(int)(MySecondaryEvent - 1)] == 0)
			{
				CurValueOfSecondaryEvent = 0;
				SecEventText.text = "<color=red>FAILED CHALLENGE</color>";
				FailSecEvent();
			}
			else
			{
				CurValueOfSecondaryEvent -= value;
				if (CurValueOfSecondaryEvent <= 0)
				{
					CurValueOfSecondaryEvent = 0;
					SecEventText.text = "<color=red>FAILED CHALLENGE</color>";
					FailSecEvent();
				}
				else
				{
					SecEventText.text = SecEventDesc[(int)(MySecondaryEvent - 1)] + " : " + CurValueOfSecondaryEvent + "/" + MaxValueOfSecondaryEventGone;
				}
			}
		}
	}

	/// <summary>
	/// A counting-down challenge succeeds if its counter stayed above zero; a counting-up one needs
	/// the maximum and the completion flag.
	/// </summary>
	public bool CompletedSecondEvent()
	{
		return (!SecEventOver[(int)(MySecondaryEvent - 1)]) ? (CurValueOfSecondaryEvent > 0) : (CurValueOfSecondaryEvent >= MaxValueOfSecondaryEventGone && SecEventCompleted);
	}

	/// <summary>
	/// Clears counters, colours and targets, then re-picks exactly as Start does, without its
	/// GameType "2" check or delay. The master forwards the call to the others so each client
	/// clears its own targets and rolls a new challenge; receivers are not the master, so they do
	/// not forward it again.
	/// </summary>
	[PunRPC]
	private void ResetEvents()
	{
		TimeOfExitEvent = 0;
		TimeOfExitEventGone = 0;
		CurValueOfSecondaryEvent = 0;
		MaxValueOfSecondaryEventGone = 0;
		ExitEventCompleted = false;
		SecEventCompleted = false;
		if (CompleteExitEventImage)
		{
			CompleteExitEventImage.color = Color.black;
		}
		if (CompleteSecEventImage)
		{
			CompleteSecEventImage.color = Color.black;
		}
		// Tells each target and its parent to disable; DontRequireReceiver lets objects without
		// those methods pass silently. The next loop then destroys the targets.
		for (int i = 0; i < MainTargets.Count; i++)
		{
			if (!(MainTargets[i] != null))
			{
				continue;
			}
			if (MainTargets[i].transform.parent != null)
			{
				MainTargets[i].transform.parent.SendMessage("DisableCrystal", SendMessageOptions.DontRequireReceiver);
				MainTargets[i].transform.parent.SendMessage("DisableHim", SendMessageOptions.DontRequireReceiver);
			}
			MainTargets[i].SendMessage("DisableCrystal", SendMessageOptions.DontRequireReceiver);
			MainTargets[i].SendMessage("DisableHim", SendMessageOptions.DontRequireReceiver);
		}
		for (int j = 0; j < MainTargets.Count; j++)
		{
			if (MainTargets[j] != null)
			{
				Object.Destroy(MainTargets[j]);
			}
		}
		MainTargets = new List<GameObject>();
		int SelExitEventId;
		if (int.TryParse(PhotonNetwork.room.customProperties["Event"].ToString(), out SelExitEventId) && PhotonNetwork.isMasterClient)
		{
			if (SelExitEventId == (int)ExitEvent.None)
			{
				if (PhotonNetwork.room.customProperties["GameType"].ToString() == "5")
				{
					SelectRandomExitEventEndless();
				}
				else
				{
					SelectRandomExitEventExceptField();
				}
			}
			else if (PhotonNetwork.room.customProperties["GameType"].ToString() == "5")
			{
				SelectRandomExitEventEndless();
			}
			else
			{
				AssignExitEvent((ExitEvent)SelExitEventId);
			}
		}
		SelectSecondaryEvent();
		if (PhotonNetwork.isMasterClient)
		{
			base.photonView.RPC("ResetEvents", PhotonTargets.Others);
		}
	}

	public void SelectSecondaryEvent()
	{
		// The upper bound of the integer Random.Range is exclusive, so rooms for more than one
		// player roll 1 to 10 and solo rooms roll 1 to 11, which makes NoSkillUse solo-only.
		int secondaryEventId = (PhotonNetwork.room.maxPlayers != 1) ? Random.Range(1, 11) : Random.Range(1, 12);
		MySecondaryEvent = (SecondaryEvents)secondaryEventId;
		// Example: base 10, player level 5, per-level 2 gives a maximum of 10 + 5 × 2 = 20.
		MaxValueOfSecondaryEventGone = SecEventAmmount[secondaryEventId - 1] + int.Parse(CharacterData.Data.chara.Player_Level) * SecEventAmmountByLevel[secondaryEventId - 1];
		if (SecEventOver[secondaryEventId - 1])
		{
			CurValueOfSecondaryEvent = 0;
		}
		else
		{
			CurValueOfSecondaryEvent = MaxValueOfSecondaryEventGone;
		}
		// Challenges with a zero base show their description without a counter.
		SecEventText.text = ((SecEventAmmount[secondaryEventId - 1] != 0) ? (SecEventDesc[secondaryEventId - 1] + " : " + CurValueOfSecondaryEvent + "/" + MaxValueOfSecondaryEventGone) : SecEventDesc[secondaryEventId - 1]);
		ChallengeEventMissionTitle.text = SecEventTitle[secondaryEventId - 1];
		if (SecEventIcons[secondaryEventId - 1] != null)
		{
			ChallengeMissionIcon.enabled = true;
			ChallengeMissionIcon.sprite = SecEventIcons[secondaryEventId - 1];
		}
		else
		{
			ChallengeMissionIcon.enabled = false;
		}
		// For level-scaled challenges the long description is split on commas and the maximum is
		// placed between the first two parts, so "Land , hits" with maximum 20 becomes "Land 20
		// hits". The text needs at least one comma.
		if (SecEventAmmountByLevel[secondaryEventId - 1] > 0)
		{
			char[] separator = new char[1] { ',' };
			string[] array = SecEventBigDesc[secondaryEventId - 1].Split(separator);
			ChallengeEventMissionDesc.text = array[0] + MaxValueOfSecondaryEventGone + array[1];
		}
		else
		{
			ChallengeEventMissionDesc.text = SecEventBigDesc[secondaryEventId - 1];
		}
	}

	public string RetSecondaryEvent()
	{
		// The upper bound is exclusive, so the result runs from 1 to MaterialNames.Count - 1.
		return Random.Range(1, CharacterData.Data.MaterialNames.Count).ToString();
	}

	public void EndSecEvent()
	{
		CompleteSecEventImage.color = Color.green;
		SecEventCompleted = true;
	}

	/// <summary>
	/// Only recolours the marker; SecEventCompleted stays false.
	/// </summary>
	public void FailSecEvent()
	{
		CompleteSecEventImage.color = Color.red;
	}

	/// <summary>
	/// Raises the done count. Multi-target events show and announce "done/total"; single-target
	/// events show their description and announce the end text. With 3 required and 2 done, the
	/// text becomes "desc : 3/3" and is then replaced by the end text below.
	/// </summary>
	public void AddExitEventGone()
	{
		if (Application.isEditor && SocketManagerV2.ZENRELORSockets.EditorDebug)
		{
			Debug.Log("Add Exit Event");
		}
		TimeOfExitEventGone++;
		if (ExitEventMulti[(int)MyExitEvent])
		{
			MainEventText.text = ExitEventDesc[(int)MyExitEvent] + " : " + TimeOfExitEventGone + "/" + TimeOfExitEvent;
			GameObject.Find("_DungeonCreator").GetComponent<NotificationController>().ShowNotification(ExitEventDesc[(int)MyExitEvent] + " : " + TimeOfExitEventGone + "/" + TimeOfExitEvent);
		}
		else
		{
			MainEventText.text = ExitEventDesc[(int)MyExitEvent];
			GameObject.Find("_DungeonCreator").GetComponent<NotificationController>().ShowNotification(ExitEventDescEnd[(int)MyExitEvent]);
		}
		if (TimeOfExitEventGone >= TimeOfExitEvent)
		{
			TimeOfExitEventGone = TimeOfExitEvent;
			MainEventText.text = ExitEventDescEnd[(int)MyExitEvent];
			if (PhotonNetwork.isMasterClient)
			{
				// Only the master sends the chat line, so every player sees it once.
				RPCManager.RPCS.AddRPC(ChatController.Chat.transform.name, PhotonTargets.All, "AddPhotonMessageToAll", "<color=yellow> " + MainEventText.text + " </color>");
			}
			if (MyExitEvent == ExitEvent.DataCollector && Exit.MyExit.PortalExit != null)
			{
				Exit.MyExit.PortalExit.BroadcastMessage("EnablePortal", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Runs locally and as an RPC; the master forwards it to the others, and receivers do not
	/// forward it. The done count is set to the required count, so CompletedExitEventRequirements
	/// turns true.
	/// </summary>
	[PunRPC]
	public void EndExitEvent()
	{
		if (PhotonNetwork.isMasterClient)
		{
			base.photonView.RPC("EndExitEvent", PhotonTargets.Others);
		}
		if (CompleteExitEventImage)
		{
			CompleteExitEventImage.color = Color.green;
		}
		TimeOfExitEventGone = TimeOfExitEvent;
		ExitEventCompleted = true;
		// Escort achievements: HealthyEscort when the follower was never healed, TheBodyguard when
		// it took no harm.
		if ((MyExitEvent == ExitEvent.Escort || MyExitEvent == ExitEvent.EscortCaptain) && Follower.TheFollowerScript)
		{
			if (!Follower.TheFollowerScript.Healed)
			{
				AchievementList.Achievements.UnlockAchievement("HealthyEscort");
			}
			if (Follower.TheFollowerScript.Unharmed)
			{
				AchievementList.Achievements.UnlockAchievement("TheBodyguard");
			}
		}
	}

	/// <summary>
	/// Setting the done count two below the required count keeps CompletedExitEventRequirements
	/// false; with 3 required it becomes 1.
	/// </summary>
	private void FailedExitEvent()
	{
		CompleteExitEventImage.color = Color.red;
		MainEventText.text = "<color=red>FAILED MISSION</color>";
		TimeOfExitEventGone = TimeOfExitEvent - 2;
		ExitEventCompleted = false;
	}

	/// <summary>
	/// Master only. Range(2, 8) yields 2 to 7, and a 3 is rerolled, so the choices are 2, 4, 5, 6
	/// and 7. The choice is stored in the room property for the other clients.
	/// </summary>
	public void SelectRandomScifiExitEvent()
	{
		if (PhotonNetwork.isMasterClient)
		{
			int eventId = 0;
			do
			{
				eventId = Random.Range(2, 8);
			}
			while (eventId == (int)ExitEvent.DestroyTheField);
			AssignExitEvent((ExitEvent)eventId);
			Hashtable customProperties = new Hashtable { { "Event", eventId.ToString() } };
			PhotonNetwork.room.SetCustomProperties(customProperties);
		}
	}

	public void SelectRandomExitEventEndless()
	{
		if (PhotonNetwork.isMasterClient)
		{
			int eventId = 0;
			// SpawnBoss when the next stage number (count + 1) is a multiple of SurvivalBossNum
			// and at least one stage is recorded, otherwise DataCollector. With SurvivalBossNum 5,
			// a count of 4 gives 5 % 5 = 0 and a boss; a count of 0 always gives DataCollector.
			eventId = ((PointSystem.Points.MainExpsEndless.Count + 1) % DungeonStats.DunStats.SurvivalBossNum != 0 || PointSystem.Points.MainExpsEndless.Count == 0) ? 12 : 1;
			Debug.Log("Edless Exit Event");
			AssignExitEvent((ExitEvent)eventId);
			Hashtable customProperties = new Hashtable { { "Event", eventId.ToString() } };
			PhotonNetwork.room.SetCustomProperties(customProperties);
		}
	}

	/// <summary>
	/// Rolls 5 to 9 until the event fits the dungeon category, then rerolls Protect, leaving 5, 6,
	/// 7 and 9 as possible results.
	/// </summary>
	public void SelectRandomExitEvent()
	{
		if (PhotonNetwork.isMasterClient)
		{
			int eventId = 0;
			do
			{
				do
				{
					eventId = Random.Range(5, 10);
				}
				while (TypeOfDunegonOfExit[eventId] != 0 && TypeOfDunegonOfExit[eventId] != DungeonStats.DunStats.CategoryOfDungeonId + 1);
			}
			while (eventId == (int)ExitEvent.Escort || eventId == (int)ExitEvent.EscortCaptain || eventId == (int)ExitEvent.Protect);
			AssignExitEvent((ExitEvent)eventId);
			Hashtable customProperties = new Hashtable { { "Event", eventId.ToString() } };
			PhotonNetwork.room.SetCustomProperties(customProperties);
		}
	}

	/// <summary>
	/// Rolls 2 to 7 until the event fits the category and rejects 2, 3 and 4, so only 5, 6 and 7
	/// can result.
	/// </summary>
	public void SelectRandomExitEventExceptField()
	{
		if (PhotonNetwork.isMasterClient)
		{
			int eventId = 0;
			do
			{
				do
				{
					eventId = Random.Range(2, 8);
				}
				while (TypeOfDunegonOfExit[eventId] != 0 && TypeOfDunegonOfExit[eventId] != DungeonStats.DunStats.CategoryOfDungeonId + 1);
			}
			while (eventId == (int)ExitEvent.Escort || eventId == (int)ExitEvent.EscortCaptain || eventId == (int)ExitEvent.DestroyTheField);
			AssignExitEvent((ExitEvent)eventId);
			Hashtable customProperties = new Hashtable { { "Event", eventId.ToString() } };
			PhotonNetwork.room.SetCustomProperties(customProperties);
		}
	}

	/// <summary>
	/// Applies to the field and generator events only. Fewer than 3 targets: all of them are told
	/// to disable, the list is emptied and another event is picked. More than 8: randomly chosen
	/// targets are disabled and dropped until 8 remain. Counts from 3 to 8 are left alone.
	/// </summary>
	public void CheckExitEventRequirements()
	{
		if (MyExitEvent == ExitEvent.DestroyTheField || MyExitEvent == ExitEvent.EnableGenerators || MyExitEvent == ExitEvent.DestroyGenerators)
		{
			if (MainTargets.Count < 3)
			{
				for (int i = 0; i < MainTargets.Count; i++)
				{
					if (MainTargets[i].transform.parent != null)
					{
						MainTargets[i].transform.parent.SendMessage("DisableCrystal", SendMessageOptions.DontRequireReceiver);
						MainTargets[i].transform.parent.SendMessage("DisableHim", SendMessageOptions.DontRequireReceiver);
					}
					if (MainTargets[i] != null)
					{
						MainTargets[i].SendMessage("DisableCrystal", SendMessageOptions.DontRequireReceiver);
						MainTargets[i].SendMessage("DisableHim", SendMessageOptions.DontRequireReceiver);
					}
				}
				MainTargets = new List<GameObject>();
				SelectRandomExitEventExceptField();
				return;
			}
			if (MainTargets.Count <= 8)
			{
				return;
			}
			do
			{
				int index = Random.Range(0, MainTargets.Count);
				if (MainTargets[index].transform.parent != null)
				{
					MainTargets[index].transform.parent.SendMessage("DisableCrystal", SendMessageOptions.DontRequireReceiver);
					MainTargets[index].transform.parent.SendMessage("DisableHim", SendMessageOptions.DontRequireReceiver);
				}
				if (MainTargets[index] != null)
				{
					MainTargets[index].SendMessage("DisableCrystal", SendMessageOptions.DontRequireReceiver);
					MainTargets[index].SendMessage("DisableHim", SendMessageOptions.DontRequireReceiver);
				}
				MainTargets.RemoveAt(index);
			}
			while (MainTargets.Count > 8);
		}
	}

	/// <summary>
	/// Receiver of the master's sync. Ids out of range for any of the lists are ignored. When the
	/// event changes away from a field or generator event, that event's targets are dropped from
	/// the list without being disabled.
	/// </summary>
	[PunRPC]
	private void SetTimeOfExitEvent(int newTimeOfExitEvent, string Desc, int EventId)
	{
		if (EventId < 0 || EventId >= ExitEventTitle.Count || EventId >= ExitEventBigDesc.Count || EventId >= ExitEventIcons.Count || EventId >= ExitEventMulti.Count || EventId >= ExitEventDesc.Count || EventId >= ExitEventDescEnd.Count)
		{
			return;
		}
		TimeOfExitEventGone = 0;
		TimeOfExitEvent = newTimeOfExitEvent;
		MainEventText.text = Desc;
		if ((int)MyExitEvent != EventId && MyExitEvent != ExitEvent.None)
		{
			// Walks backwards so RemoveAt does not shift entries that have not been visited yet.
			for (int i = MainTargets.Count - 1; i >= 0; i--)
			{
				if (MyExitEvent == ExitEvent.DestroyTheField)
				{
					if (MainTargets[i].GetComponent<EnergyCrystalField>())
					{
						MainTargets.RemoveAt(i);
					}
				}
				else if (MyExitEvent == ExitEvent.EnableGenerators)
				{
					if (MainTargets[i].GetComponent<EventPickup>() && MainTargets[i].GetComponent<EventPickup>().SelectedExitEvent == ExitEvent.EnableGenerators)
					{
						MainTargets.RemoveAt(i);
					}
				}
				else if (MyExitEvent == ExitEvent.DestroyGenerators && MainTargets[i].GetComponent<EventPickup>() && (MainTargets[i].GetComponent<EventPickup>().SelectedExitEvent == ExitEvent.EnableGenerators || MainTargets[i].GetComponent<EventPickup>().SelectedExitEvent == ExitEvent.DestroyGenerators))
				{
					MainTargets.RemoveAt(i);
				}
			}
		}
		MyExitEvent = (ExitEvent)EventId;
		MainEventMissionTitle.text = ExitEventTitle[EventId];
		MainEventMissionDesc.text = ExitEventBigDesc[EventId];
		if (ExitEventIcons[EventId] == null)
		{
			MainMissionIcon.enabled = false;
			return;
		}
		MainMissionIcon.enabled = true;
		MainMissionIcon.sprite = ExitEventIcons[EventId];
	}

	/// <summary>
	/// Duplicates are ignored. Each new target is renamed by its position, so the third becomes
	/// "ExitEventPickUp 3", and the required count always follows the list size. Only multi-target
	/// events refresh the text and send it to the other clients, unbuffered.
	/// </summary>
	private void AddMainTarget(GameObject MainTarget)
	{
		if (!MainTargets.Contains(MainTarget))
		{
			MainTargets.Add(MainTarget);
			MainTarget.name = "ExitEventPickUp " + MainTargets.Count;
			TimeOfExitEvent = MainTargets.Count;
			if (ExitEventMulti[(int)MyExitEvent])
			{
				TimeOfExitEvent = MainTargets.Count;
				MainEventText.text = ExitEventDesc[(int)MyExitEvent] + " : " + TimeOfExitEventGone + "/" + TimeOfExitEvent;
				base.photonView.RPC("SetTimeOfExitEvent", PhotonTargets.Others, TimeOfExitEvent, MainEventText.text, (int)MyExitEvent);
			}
		}
	}

	/// <summary>
	/// Destroyed targets compare equal to null in Unity. They are dropped, the required count
	/// shrinks, and i is stepped back so the entry that moved into the gap is checked too.
	/// </summary>
	private void LateUpdate()
	{
		for (int i = 0; i < MainTargets.Count; i++)
		{
			if (MainTargets[i] == null)
			{
				MainTargets.RemoveAt(i);
				TimeOfExitEvent = MainTargets.Count;
				MainEventText.text = ExitEventDesc[(int)MyExitEvent] + TimeOfExitEventGone + "/" + TimeOfExitEvent;
				i--;
			}
		}
		// Non-master clients take the current event from the room property every frame whenever it
		// is not "0".
		if (PhotonNetwork.room != null && PhotonNetwork.room.customProperties["Event"].ToString() != "0" && PhotonNetwork.isNonMasterClientInRoom)
		{
			MyExitEvent = (ExitEvent)int.Parse(PhotonNetwork.room.customProperties["Event"].ToString());
		}
	}

	/// <summary>
	/// Assigning the current event again adds one to the required count for multi-target events and
	/// resyncs; for single-target events it does nothing. A new event disables registered targets
	/// whose EventPickup belongs to another event, stores the event in the room property, and
	/// starts the required count at 0 for multi-target events, to grow as targets register, or at 1
	/// otherwise. The buffered RPC also reaches players who join later.
	/// </summary>
	public void AssignExitEvent(ExitEvent newEvent)
	{
		if (MyExitEvent == newEvent)
		{
			if (ExitEventMulti[(int)newEvent])
			{
				TimeOfExitEvent++;
				MainEventText.text = ExitEventDesc[(int)newEvent] + " : " + TimeOfExitEventGone + "/" + TimeOfExitEvent;
				base.photonView.RPC("SetTimeOfExitEvent", PhotonTargets.OthersBuffered, TimeOfExitEvent, MainEventText.text, (int)MyExitEvent);
			}
			return;
		}
		MyExitEvent = newEvent;
		if (MainTargets.Count > 0)
		{
			for (int i = 0; i < MainTargets.Count; i++)
			{
				if (MainTargets[i].GetComponent<EventPickup>() && MainTargets[i].GetComponent<EventPickup>().SelectedExitEvent != MyExitEvent)
				{
					if (MainTargets[i].transform.parent != null)
					{
						MainTargets[i].transform.parent.SendMessage("DisableCrystal", SendMessageOptions.DontRequireReceiver);
						MainTargets[i].transform.parent.SendMessage("DisableHim", SendMessageOptions.DontRequireReceiver);
					}
					if (MainTargets[i] != null)
					{
						MainTargets[i].SendMessage("DisableCrystal", SendMessageOptions.DontRequireReceiver);
						MainTargets[i].SendMessage("DisableHim", SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
		int eventId = (int)newEvent;
		Hashtable customProperties = new Hashtable { { "Event", eventId.ToString() } };
		PhotonNetwork.room.SetCustomProperties(customProperties);
		MainEventMissionTitle.text = ExitEventTitle[eventId];
		MainEventMissionDesc.text = ExitEventDesc[eventId];
		if (ExitEventIcons[eventId] == null)
		{
			MainMissionIcon.enabled = false;
		}
		else
		{
			MainMissionIcon.enabled = true;
			MainMissionIcon.sprite = ExitEventIcons[eventId];
		}
		if (ExitEventMulti[(int)newEvent])
		{
			TimeOfExitEvent = 0;
		}
		else
		{
			TimeOfExitEvent = 1;
		}
		TimeOfExitEventGone = 0;
		MainEventText.text = ExitEventDesc[(int)newEvent];
		base.photonView.RPC("SetTimeOfExitEvent", PhotonTargets.OthersBuffered, TimeOfExitEvent, MainEventText.text, (int)MyExitEvent);
	}

	/// <summary>
	/// Runs before Start, which reads Events. If several instances exist, the last one to wake is
	/// kept.
	/// </summary>
	private void Awake()
	{
		Events = this;
	}
}
