/*
 * Fills the dungeon with pickups at objects tagged PropSpawner, using network instantiation so
 * every client gets them. CreateProps drops spawners under pieces whose names parse below 2. For
 * the four collectable exit events it first places up to three event pickups at random spawners.
 * Each remaining spawner is then rolled for a normal prop, a rare prop or another event pickup. A
 * spawner leaves AllProps once used, so it is never filled twice. DestroyProp hands a prop to a
 * DropItem receiver on this object, then destroys it.
 */
using UnityEngine;
using System.Collections.Generic;
public class DungeonPros:Photon.MonoBehaviour
{
	public GameObject[] PropsSpawners;
	public GameObject[] NormalProps;
	public GameObject[] RareProps;
	/// <summary>
	/// Candidate spawners; an entry is removed once something is placed at it.
	/// </summary>
	public List<GameObject> AllProps = new List<GameObject>();
	/// <summary>
	/// A roll from 0 to 99 above this places a normal or rare prop, so 50 gives 49 chances in 100.
	/// </summary>
	public int ChanceToSpawnProp=50;
	/// <summary>
	/// Percent of spawners that use the normal table; the rest use the rare table when RareProps is
	/// not empty.
	/// </summary>
	public int ChanceToSpawnNormalProp=80;
	/// <summary>
	/// Caps rare props per call, counted in EventPros.
	/// </summary>
	public int MaxPickUp = 3;
	/// <summary>
	/// Caps event pickups per call, counted in Scorro including the first three.
	/// </summary>
	public int MaxEventPickUps = 15;

	void OnEnable()
	{
		// Seeds Unity's shared random generator from the clock; the cast to int keeps only the low
		// 32 bits of the ticks.
		Random.InitState((int)System.DateTime.Now.Ticks);
	}


	void CreateProps()
	{
		// In GameType "5", no props are placed when MainExpsEndless.Count plus one is a multiple
		// of SurvivalBossNum; with SurvivalBossNum 5 and a count of 4, 5 % 5 is 0 and the method
		// returns.
		if (PhotonNetwork.room.customProperties["GameType"].ToString() == "5" && (PointSystem.Points.MainExpsEndless.Count + 1) % DungeonStats.DunStats.SurvivalBossNum == 0)//survival
		{
			return;
		}

		PropsSpawners = GameObject.FindGameObjectsWithTag("PropSpawner");

		AllProps = new List<GameObject>();
		if (PropsSpawners.Length == 0)
		{
			return;
		}
		else
		{
			for (int i = 0; i < PropsSpawners.Length; i++)
			{
				// Climbs from the spawner's parent to the ancestor directly under this object, or
				// to the scene root otherwise; that ancestor's name must parse as an integer.
				Transform tem = PropsSpawners[i].transform.parent;

				while (tem.transform.parent!= null && tem.transform.parent !=transform)
				{
					tem = tem.transform.parent;
				}

				// Spawners under pieces named 0 or 1 are destroyed instead of used.
				if (int.Parse(tem.name) < 2)
				{
					Destroy(PropsSpawners[i]);
				}
				else
				{
					if (!AllProps.Contains(PropsSpawners[i]))
					{
						AllProps.Add(PropsSpawners[i]);
					}
				}
			}
		}
		
		int roll;
		int Scorro=0;
		int EventPros=0;
		if (EventsController.Events.MyExitEvent == EventsController.ExitEvent.SaveMiners || EventsController.Events.MyExitEvent == EventsController.ExitEvent.CollectCrystals || EventsController.Events.MyExitEvent == EventsController.ExitEvent.CollectRobotParts || EventsController.Events.MyExitEvent == EventsController.ExitEvent.DataCollector)
		{
			
			// Places up to three event pickups at random remaining spawners, fewer if spawners run
			// out.
			while (Scorro < 3 && AllProps.Count!=0)
			{
				// Destroyed spawners compare equal to null and are removed, stepping k back so the
				// entry shifted into place is not skipped.
				for (int k = 0; k < AllProps.Count; k++)
				{
					if (AllProps[k] == null)
					{
						AllProps.RemoveAt(k);
						k--;
					}
				}
				int RandomProp = Random.Range(0, AllProps.Count);
				// Each event has its own prefab: SaveMiners uses RescueSoldiers, CollectCrystals
				// uses RescueCrystal, CollectRobotParts uses RobotPart1 and DataCollector uses
				// EnableDataPrefab.
				if (EventsController.Events.MyExitEvent == EventsController.ExitEvent.SaveMiners)
				{
					roll = Random.Range(0, 100);

					
					if (Scorro < MaxEventPickUps)
					{
							// Event pickups are instantiated by prefab name and, unlike normal and
							// rare props, are not reparented.
							GameObject tem = PhotonNetwork.Instantiate("RescueSoldiers", AllProps[RandomProp].transform.position, Quaternion.identity, 0);
							AllProps.RemoveAt(RandomProp);
							Scorro++;
					}
				}
				else if (EventsController.Events.MyExitEvent == EventsController.ExitEvent.CollectCrystals)
				{
					roll = Random.Range(0, 100);
					
					
					if (Scorro < MaxEventPickUps)
					{
							GameObject tem = PhotonNetwork.Instantiate("RescueCrystal", AllProps[RandomProp].transform.position, Quaternion.identity, 0);
							AllProps.RemoveAt(RandomProp);
							Scorro++;
					}
				}
				else if (EventsController.Events.MyExitEvent == EventsController.ExitEvent.CollectRobotParts)
				{
					roll = Random.Range(0, 100);

					
					if (Scorro < MaxEventPickUps)
					{
							GameObject tem = PhotonNetwork.Instantiate("RobotPart1", AllProps[RandomProp].transform.position, Quaternion.identity, 0);
							AllProps.RemoveAt(RandomProp);
							Scorro++;
					}
				}
				else if (EventsController.Events.MyExitEvent == EventsController.ExitEvent.DataCollector)
				{
					roll = Random.Range(0, 100);

				
					if (Scorro < MaxEventPickUps)
					{
							GameObject tem = PhotonNetwork.Instantiate("EnableDataPrefab", AllProps[RandomProp].transform.position, Quaternion.identity, 0);
							AllProps.RemoveAt(RandomProp);
							Scorro++;
					}
				}
			}
		
			
		}
		// Without NormalProps nothing more is placed; without RareProps the simpler loop below
		// uses only the normal table.
		if (NormalProps.Length > 0)
		{
			
			if (RareProps.Length > 0)
			{
				for (int i = 0; i < AllProps.Count; i++)
				{
					if (AllProps[i] == null)
					{
						AllProps.RemoveAt(i);
						i--;
					}
					else
					{
						// Example: chance 30 is below 80 and takes the normal table; a roll of 70
						// then exceeds 50 and places a random normal prop, while a roll of 20
						// falls through to the event pickup roll.
						int chance = Random.Range(0, 100);
						if (chance < ChanceToSpawnNormalProp)
						{
							roll = Random.Range(0, 100);
							if (roll > ChanceToSpawnProp)
							{
								roll = Random.Range(0, NormalProps.Length);
								GameObject tem = PhotonNetwork.Instantiate(NormalProps[roll].name, AllProps[i].transform.position, Quaternion.identity, 0);
								// Normal props are parented to the spawner's parent, so they
								// belong to the same piece.
								tem.transform.parent = AllProps[i].transform.parent;

								// Removing the used spawner and stepping i back keeps the loop on
								// the entry that moved into this index.
								AllProps.RemoveAt(i);
								i--;
							}
							else
							{
								if (EventsController.Events.MyExitEvent == EventsController.ExitEvent.SaveMiners)
								{
									roll = Random.Range(0, 100);

									// A failed prop roll still gives 59 chances in 100 (rolls 41
									// to 99) of an event pickup while Scorro is below
									// MaxEventPickUps.
									if (roll > 40 && Scorro < MaxEventPickUps)
									{
										GameObject tem = PhotonNetwork.Instantiate("RescueSoldiers", AllProps[i].transform.position, Quaternion.identity, 0);
										AllProps.RemoveAt(i);
										i--;
										Scorro++;
									}
								}
								else if (EventsController.Events.MyExitEvent == EventsController.ExitEvent.CollectCrystals)
								{
									roll = Random.Range(0, 100);

									if (roll > 40 && Scorro < MaxEventPickUps)
									{
										GameObject tem = PhotonNetwork.Instantiate("RescueCrystal", AllProps[i].transform.position, Quaternion.identity, 0);
										AllProps.RemoveAt(i);
										i--;
										Scorro++;
									}
								}
								else if (EventsController.Events.MyExitEvent == EventsController.ExitEvent.CollectRobotParts)
								{
									roll = Random.Range(0, 100);

									if (roll > 40 && Scorro < MaxEventPickUps)
									{
										GameObject tem = PhotonNetwork.Instantiate("RobotPart1", AllProps[i].transform.position, Quaternion.identity, 0);
										AllProps.RemoveAt(i);
										i--;
										Scorro++;
									}
								}
								else if (EventsController.Events.MyExitEvent == EventsController.ExitEvent.DataCollector)
								{
									roll = Random.Range(0, 100);

									if (roll > 40 && Scorro < MaxEventPickUps)
									{
										GameObject tem = PhotonNetwork.Instantiate("EnableDataPrefab", AllProps[i].transform.position, Quaternion.identity, 0);
										AllProps.RemoveAt(i);
										i--;
										Scorro++;
									}
								}
							}
						}
						else
						{
							roll = Random.Range(0, 100);
							// Example: chance 85 lands here; a roll of 70 with fewer than
							// MaxPickUp rare props placed puts a rare prop at this spawner,
							// otherwise the event pickup roll below applies.
							if (roll > ChanceToSpawnProp && EventPros < MaxPickUp)
							{
								roll = Random.Range(0, RareProps.Length);
								GameObject tem = PhotonNetwork.Instantiate(RareProps[roll].name, AllProps[i].transform.position, Quaternion.identity, 0);

								tem.transform.parent = AllProps[i].transform.parent;
								AllProps.RemoveAt(i);
								i--;
								EventPros++;
							}
							else
							{
								if (EventsController.Events.MyExitEvent == EventsController.ExitEvent.SaveMiners)
								{
									roll = Random.Range(0, 100);

									if (roll > 40 && Scorro < MaxEventPickUps)
									{
										GameObject tem = PhotonNetwork.Instantiate("RescueSoldiers", AllProps[i].transform.position, Quaternion.identity, 0);
										AllProps.RemoveAt(i);
										i--;
										Scorro++;
									}
								}
								else if (EventsController.Events.MyExitEvent == EventsController.ExitEvent.CollectCrystals)
								{
									roll = Random.Range(0, 100);

									if (roll > 40 && Scorro < MaxEventPickUps)
									{
										GameObject tem = PhotonNetwork.Instantiate("RescueCrystal", AllProps[i].transform.position, Quaternion.identity, 0);
										AllProps.RemoveAt(i);
										i--;
										Scorro++;
									}
								}
								else if (EventsController.Events.MyExitEvent == EventsController.ExitEvent.CollectRobotParts)
								{
									roll = Random.Range(0, 100);

									if (roll > 40 && Scorro < MaxEventPickUps)
									{
										GameObject tem = PhotonNetwork.Instantiate("RobotPart1", AllProps[i].transform.position, Quaternion.identity, 0);
										AllProps.RemoveAt(i);
										i--;
										Scorro++;
									}
								}
								else if (EventsController.Events.MyExitEvent == EventsController.ExitEvent.DataCollector)
								{
									roll = Random.Range(0, 100);

									if (roll > 40 && Scorro < MaxEventPickUps)
									{
										GameObject tem = PhotonNetwork.Instantiate("EnableDataPrefab", AllProps[i].transform.position, Quaternion.identity, 0);
										AllProps.RemoveAt(i);
										i--;
										Scorro++;
									}
								}
							}
						}
					}
					
				}
			}
			else
			{
				// Without rare props each spawner rolls once: above ChanceToSpawnProp gives a
				// normal prop, otherwise the event pickup roll applies.
				for (int i = 0; i < AllProps.Count; i++)
				{
					roll = Random.Range(0, 100);
					if (roll > ChanceToSpawnProp)
					{
						roll = Random.Range(0, NormalProps.Length);
						GameObject tem = PhotonNetwork.Instantiate(NormalProps[roll].name, AllProps[i].transform.position, Quaternion.identity, 0);
						tem.transform.parent = AllProps[i].transform.parent;
						AllProps.RemoveAt(i);
						i--;

					}
					else
					{
						if (EventsController.Events.MyExitEvent == EventsController.ExitEvent.SaveMiners)
						{
							roll = Random.Range(0, 100);

							if (roll > 40 && Scorro < MaxEventPickUps)
							{
								GameObject tem = PhotonNetwork.Instantiate("RescueSoldiers", AllProps[i].transform.position, Quaternion.identity, 0);
								AllProps.RemoveAt(i);
								i--;
								Scorro++;
							}
						}
						else if (EventsController.Events.MyExitEvent == EventsController.ExitEvent.CollectCrystals)
						{
							roll = Random.Range(0, 100);

							if (roll > 40 && Scorro < MaxEventPickUps)
							{
								GameObject tem = PhotonNetwork.Instantiate("RescueCrystal", AllProps[i].transform.position, Quaternion.identity, 0);
								AllProps.RemoveAt(i);
								i--;
								Scorro++;
							}
						}
						else if (EventsController.Events.MyExitEvent == EventsController.ExitEvent.CollectRobotParts)
						{
							roll = Random.Range(0, 100);

							if (roll > 40 && Scorro < MaxEventPickUps)
							{
								GameObject tem = PhotonNetwork.Instantiate("RobotPart1", AllProps[i].transform.position, Quaternion.identity, 0);
								AllProps.RemoveAt(i);
								i--;
								Scorro++;
							}
						}
						else if (EventsController.Events.MyExitEvent == EventsController.ExitEvent.DataCollector)
						{
							roll = Random.Range(0, 100);

							if (roll > 40 && Scorro < MaxEventPickUps)
							{
								GameObject tem = PhotonNetwork.Instantiate("EnableDataPrefab", AllProps[i].transform.position, Quaternion.identity, 0);
								AllProps.RemoveAt(i);
								i--;
								Scorro++;
							}
						}
					}
				}
			}
		}
	}



	void DestroyProp(GameObject Prop)
	{
		// SendMessage runs the receiver at once, before Destroy, so DropItem can still read the
		// prop's position; with default options Unity logs an error if nothing on this object has
		// DropItem.
		gameObject.SendMessage("DropItem", Prop);
		Destroy(Prop);
	}



}
