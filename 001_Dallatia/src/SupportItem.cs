/*
 * Runs a timed support effect. A coroutine repeatedly collects targets around the object two
 * levels up in the hierarchy, applies a stat change once to each target that has newly come into
 * range, and reverses it for targets that leave range. When the duration ends, it reverses the
 * change for every remaining target and destroys itself. Player stats change mostly through mod
 * strings sent to the owning client. Player defense and enemy stats change through penalty RPCs,
 * and fire rate through an RPC or a local message. AllTheTargets and PreviousTargets are shared
 * with OnDestroy, which undoes whatever is still applied if the object is destroyed before the
 * coroutine finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SupportItem : Photon.MonoBehaviour
{
	public SupportItem()
	{
	}

	/// <summary>
	/// Undoes the effect on every object in AllTheTargets when this object is destroyed. Before
	/// AssignStats runs, that list is empty, so no stats are read. After the coroutine finishes, it
	/// clears the list itself, so this pass then finds nothing left to undo.
	/// </summary>
	private void OnDestroy()
	{
		// Every current target holds the effect, so none is skipped by the Contains checks below.
		this.PreviousTargets = new List<GameObject>();
		for (int i = 0; i < this.AllTheTargets.Count; i++)
		{
			// Destroyed targets compare equal to null in Unity and are skipped, since they can
			// vanish between passes.
			if (this.AllTheTargets[i] == null)
			{
				continue;
			}
			if (this.AllTheTargets[i].GetComponent<PlayerScript>())
			{
				// In percent mode, mod strings carry the change divided by 100, so a change of 20
				// appends 0.2 after the prefix. Each string is built the same way as the matching
				// AddMod string in AssignStats.
				if (this.SupportItemStats.ByPercent)
				{
					// Health and Energy were restored once when applied and have no undo step.
					if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Health)
					{
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.HealthRegen)
					{
						// Mods go through the PhotonView on CharacterData.Data's object to the
						// target's owner, so the change runs on the client that owns that target.
						CharacterData.Data.gameObject.GetPhotonView().RPC("RemoveMod", this.AllTheTargets[i].GetPhotonView().owner, new object[]
						{
							"SK11" + (float)this.SupportItemStats.ChangeValues[this.Rarity] / 100f
						});
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Energy)
					{
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.EnergyRegen)
					{
						CharacterData.Data.gameObject.GetPhotonView().RPC("RemoveMod", this.AllTheTargets[i].GetPhotonView().owner, new object[]
						{
							"SK13" + (float)this.SupportItemStats.ChangeValues[this.Rarity] / 100f
						});
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Speed)
					{
						// Speed uses the raw change, not divided by 100, in both percent and flat
						// mode, which matches how its AddMod string was built.
						CharacterData.Data.gameObject.GetPhotonView().RPC("RemoveMod", this.AllTheTargets[i].GetPhotonView().owner, new object[]
						{
							"SPE" + this.SupportItemStats.ChangeValues[this.Rarity]
						});
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Defense)
					{
						// A player defense bonus is undone by adding a penalty, recomputed from
						// the target's current Defense: a change of 10 against Defense 50 gives 5.
						this.AllTheTargets[i].GetPhotonView().RPC("AddDefensePenalty", this.AllTheTargets[i].GetPhotonView().owner, new object[]
						{
							(float)this.SupportItemStats.ChangeValues[this.Rarity] / 100f * this.AllTheTargets[i].GetComponent<Health>().Defense
						});
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Damage)
					{
						CharacterData.Data.gameObject.GetPhotonView().RPC("RemoveMod", this.AllTheTargets[i].GetPhotonView().owner, new object[]
						{
							"SK01" + (float)this.SupportItemStats.ChangeValues[this.Rarity] / 100f
						});
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.FireSpeed)
					{
						// A view ID of 0 takes the local SendMessage path; otherwise the RPC goes
						// to the owner. The negated value reverses the earlier fire rate increase.
						if (this.AllTheTargets[i].GetPhotonView().viewID == 0)
						{
							this.AllTheTargets[i].SendMessage("ChangeFirerate", -((float)this.SupportItemStats.ChangeValues[this.Rarity] / 100f));
						}
						else
						{
							this.AllTheTargets[i].GetPhotonView().RPC("ChangeFirerate", this.AllTheTargets[i].GetPhotonView().owner, new object[]
							{
								-((float)this.SupportItemStats.ChangeValues[this.Rarity] / 100f)
							});
						}
					}
					// Tells all clients the buff with this ID, applied by the local player name,
					// has ended, but only for targets with a network view ID.
					if (this.AllTheTargets[i].GetPhotonView().viewID != 0)
					{
						this.AllTheTargets[i].GetPhotonView().RPC("DisableBuffNet", PhotonTargets.All, new object[]
						{
							this.SupportItemStats.ID,
							PhotonNetwork.playerName
						});
					}
				}
				else
				{
					// Flat mode sends the change unscaled in every string and RPC.
					if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Health)
					{
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.HealthRegen)
					{
						CharacterData.Data.gameObject.GetPhotonView().RPC("RemoveMod", this.AllTheTargets[i].GetPhotonView().owner, new object[]
						{
							"SK11" + this.SupportItemStats.ChangeValues[this.Rarity]
						});
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Energy)
					{
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.EnergyRegen)
					{
						CharacterData.Data.gameObject.GetPhotonView().RPC("RemoveMod", this.AllTheTargets[i].GetPhotonView().owner, new object[]
						{
							"SK13" + this.SupportItemStats.ChangeValues[this.Rarity]
						});
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Defense)
					{
						this.AllTheTargets[i].GetPhotonView().RPC("AddDefensePenalty", this.AllTheTargets[i].GetPhotonView().owner, new object[]
						{
							this.SupportItemStats.ChangeValues[this.Rarity]
						});
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Speed)
					{
						CharacterData.Data.gameObject.GetPhotonView().RPC("RemoveMod", this.AllTheTargets[i].GetPhotonView().owner, new object[]
						{
							"SPE" + this.SupportItemStats.ChangeValues[this.Rarity]
						});
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Damage)
					{
						CharacterData.Data.gameObject.GetPhotonView().RPC("RemoveMod", this.AllTheTargets[i].GetPhotonView().owner, new object[]
						{
							"SK01" + this.SupportItemStats.ChangeValues[this.Rarity]
						});
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.FireSpeed)
					{
						if (this.AllTheTargets[i].GetPhotonView().viewID == 0)
						{
							this.AllTheTargets[i].SendMessage("ChangeFirerate", -this.SupportItemStats.ChangeValues[this.Rarity]);
						}
						else
						{
							this.AllTheTargets[i].GetPhotonView().RPC("ChangeFirerate", this.AllTheTargets[i].GetPhotonView().owner, new object[]
							{
								-this.SupportItemStats.ChangeValues[this.Rarity]
							});
						}
					}
					if (this.AllTheTargets[i].GetPhotonView().viewID != 0)
					{
						this.AllTheTargets[i].GetPhotonView().RPC("DisableBuffNet", PhotonTargets.All, new object[]
						{
							this.SupportItemStats.ID,
							PhotonNetwork.playerName
						});
					}
				}
			}
			else if (this.AllTheTargets[i].GetComponent<EnemyController>())
			{
				// For enemies, the effect was a penalty on the master client, so undoing it
				// removes the penalty, sized from the enemy's current stat in percent mode.
				if (this.SupportItemStats.ByPercent)
				{
					if (!this.PreviousTargets.Contains(this.AllTheTargets[i]))
					{
						if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Defense)
						{
							this.AllTheTargets[i].GetPhotonView().RPC("RemoveDefensePenalty", PhotonTargets.MasterClient, new object[]
							{
								(float)this.SupportItemStats.ChangeValues[this.Rarity] / 100f * this.AllTheTargets[i].GetComponent<EnemyController>().Defense
							});
						}
						else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Damage)
						{
							this.AllTheTargets[i].GetPhotonView().RPC("RemoveDamagePenalty", PhotonTargets.MasterClient, new object[]
							{
								(float)this.SupportItemStats.ChangeValues[this.Rarity] / 100f * this.AllTheTargets[i].GetComponent<EnemyController>().Damage
							});
						}
					}
				}
				else if (!this.PreviousTargets.Contains(this.AllTheTargets[i]))
				{
					if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Defense)
					{
						this.AllTheTargets[i].GetPhotonView().RPC("RemoveDefensePenalty", PhotonTargets.MasterClient, new object[]
						{
							this.SupportItemStats.ChangeValues[this.Rarity]
						});
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Damage)
					{
						this.AllTheTargets[i].GetPhotonView().RPC("RemoveDamagePenalty", PhotonTargets.MasterClient, new object[]
						{
							this.SupportItemStats.ChangeValues[this.Rarity]
						});
					}
				}
			}
			if (this.PreviousTargets.Contains(this.AllTheTargets[i]))
			{
				this.PreviousTargets.Remove(this.AllTheTargets[i]);
			}
		}
	}

	/// <summary>
	/// Coroutine that runs the whole effect. It stores the stats and rarity, counts the use, then
	/// loops: rebuild the target list, apply the change to new targets, undo it for targets that
	/// dropped out, and wait according to TimeSpend. When TimePassed reaches TimeLasts, it undoes
	/// the rest, destroys Icon and then this object. theRarity indexes ChangeValues, so it must be
	/// a valid index there.
	/// </summary>
	public IEnumerator AssignStats(BuffSkills.Active newStats, GameObject Icon, int theRarity)
	{
		this.SupportItemStats = newStats;
		float TimePassed = 0f;
		this.Rarity = theRarity;
		// Self uses are counted apart; Allies and Enemies both count as mass uses.
		if (this.SupportItemStats.BuffTarget == BuffSkills.Active.Targets.Self)
		{
			GameStats.AllTheStats.IncreaseStat("SelfSupportItemsUsed", 1);
		}
		else
		{
			GameStats.AllTheStats.IncreaseStat("MassSupportItemsUsed", 1);
		}
		if (EventsController.Events.MySecondaryEvent == EventsController.SecondaryEvents.NoSkillUse)
		{
			EventsController.Events.AddToSecondaryEvent(1);
		}
		do
		{
			// Rebuilt from scratch each pass, so the list holds only what is in range right now.
			this.AllTheTargets = new List<GameObject>();
			if (this.SupportItemStats.BuffTarget == BuffSkills.Active.Targets.Self)
			{
				// Self targets the object two levels up, which is also the object that receives
				// the GiveHeal and GiveEnergyHeal messages below; this object must therefore have
				// a parent and a grandparent.
				this.AllTheTargets.Add(base.gameObject.transform.parent.parent.gameObject);
			}
			else if (this.SupportItemStats.BuffTarget == BuffSkills.Active.Targets.Allies)
			{
				// The ally sphere is centered on the parent's position. The grandparent is added
				// first so it is always included, and the Contains check keeps it, and objects
				// with several colliders, from being added twice.
				Collider[] AllColliders = Physics.OverlapSphere(base.gameObject.transform.parent.position, this.SupportItemStats.Range);
				this.AllTheTargets.Add(base.gameObject.transform.parent.parent.gameObject);
				for (int j = 0; j < AllColliders.Length; j++)
				{
					Collider found = AllColliders[j];
					// Any collider with a Health component qualifies whatever its tag, while a
					// PlayerScript object must also be tagged Player.
					bool isAlly = (found.GetComponent<PlayerScript>() && found.GetComponent<PlayerScript>().tag == "Player") || found.GetComponent<Follower>() || found.GetComponent<Health>();
					if (isAlly && !this.AllTheTargets.Contains(found.gameObject))
					{
						this.AllTheTargets.Add(found.gameObject);
					}
				}
			}
			else if (this.SupportItemStats.BuffTarget == BuffSkills.Active.Targets.Enemies)
			{
				// The enemy sphere is centered on this object's own position, not the parent's,
				// and accepts anything tagged Enemy.
				Collider[] AllColliders = Physics.OverlapSphere(base.gameObject.transform.position, this.SupportItemStats.Range);
				for (int j = 0; j < AllColliders.Length; j++)
				{
					GameObject found = AllColliders[j].gameObject;
					if (found.tag == "Enemy" && !this.AllTheTargets.Contains(found))
					{
						this.AllTheTargets.Add(found);
					}
				}
			}

			for (int cnt = 0; cnt < this.AllTheTargets.Count; cnt++)
			{
				GameObject target = this.AllTheTargets[cnt];
				// The amount is looked up by Rarity. Percent mode divides it by 100 before use,
				// except for Speed, which always uses it raw.
				var change = this.SupportItemStats.ChangeValues[this.Rarity];
				// A target is new if it was not in range on the previous pass. Only new targets
				// receive the change, so a target that stays in range is changed once, not on
				// every pass.
				bool isNew = !this.PreviousTargets.Contains(target);
				// Branch order matters: an object with PlayerScript takes the player path even if
				// it also has Health, Follower or EnemyController.
				if (target.GetComponent<PlayerScript>())
				{
					if (isNew)
					{
						if (this.SupportItemStats.ByPercent)
						{
							if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Health)
							{
								// In percent mode, the near-death check runs before the heal. The
								// achievement is never granted for healing the object two levels
								// up.
								if (target.GetComponent<Health>().isNearDeath() && target != base.transform.parent.parent.gameObject)
								{
									AchievementList.Achievements.UnlockAchievement("Savior");
								}
								// HealByPerAndShow takes a fraction, so a change of 25 becomes
								// 0.25. The amount restored is reported to the object two levels
								// up.
								float HealthRestored = target.GetComponent<Health>().HealByPerAndShow(change / 100f);
								base.gameObject.transform.parent.parent.gameObject.SendMessage("GiveHeal", HealthRestored);
							}
							else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.HealthRegen)
							{
								CharacterData.Data.gameObject.GetPhotonView().RPC("AddMod", target.GetPhotonView().owner, new object[]
								{
									"SK11" + change / 100f
								});
							}
							else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Energy)
							{
								PlayerScript player = target.GetComponent<PlayerScript>();
								// The energy percentage is taken of the bar's maximum: valueMax
								// 200 with a change of 25 restores 50.
								float EnergyRestored = player.GiveEnergyAndShow(player.EnergyUIBar.valueMax * change / 100f);
								base.gameObject.transform.parent.parent.gameObject.SendMessage("GiveEnergyHeal", EnergyRestored);
							}
							else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.EnergyRegen)
							{
								CharacterData.Data.gameObject.GetPhotonView().RPC("AddMod", target.GetPhotonView().owner, new object[]
								{
									"SK13" + change / 100f
								});
							}
							else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Defense)
							{
								// For players, a defense bonus is applied by removing a penalty of
								// change percent of current Defense. Every undo path adds the
								// same-sized penalty back.
								target.GetPhotonView().RPC("RemoveDefensePenalty", target.GetPhotonView().owner, new object[]
								{
									change / 100f * target.GetComponent<Health>().Defense
								});
							}
							else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Speed)
							{
								CharacterData.Data.gameObject.GetPhotonView().RPC("AddMod", target.GetPhotonView().owner, new object[]
								{
									"SPE" + change
								});
							}
							else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Damage)
							{
								CharacterData.Data.gameObject.GetPhotonView().RPC("AddMod", target.GetPhotonView().owner, new object[]
								{
									"SK01" + change / 100f
								});
							}
							else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.FireSpeed)
							{
								if (target.GetPhotonView().viewID == 0)
								{
									// Fire rate rises by the fraction here, and every undo path
									// lowers it by the same fraction.
									target.SendMessage("ChangeFirerate", change / 100f);
								}
								else
								{
									target.GetPhotonView().RPC("ChangeFirerate", target.GetPhotonView().owner, new object[]
									{
										change / 100f
									});
								}
							}
							// Announces the buff to all clients, but only when the target has a
							// network view ID.
							if (target.GetPhotonView().viewID != 0)
							{
								target.GetPhotonView().RPC("EnableBuffNet", PhotonTargets.All, new object[]
								{
									this.SupportItemStats.ID,
									PhotonNetwork.playerName
								});
							}
						}
						else
						{
							if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Health)
							{
								// In flat mode, Heal returns the amount restored, and the
								// near-death check runs after the heal.
								float HealthRestored = target.GetComponent<Health>().Heal(change);
								if (target.GetComponent<Health>().isNearDeath() && target != base.transform.parent.parent.gameObject)
								{
									AchievementList.Achievements.UnlockAchievement("Savior");
								}
								base.gameObject.transform.parent.parent.gameObject.SendMessage("GiveHeal", HealthRestored);
							}
							else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.HealthRegen)
							{
								CharacterData.Data.gameObject.GetPhotonView().RPC("AddMod", target.GetPhotonView().owner, new object[]
								{
									"SK11" + change
								});
							}
							else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Energy)
							{
								float EnergyRestored = target.GetComponent<PlayerScript>().GiveEnergyAndShow(change);
								base.gameObject.transform.parent.parent.gameObject.SendMessage("GiveEnergyHeal", EnergyRestored);
							}
							else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Speed)
							{
								CharacterData.Data.gameObject.GetPhotonView().RPC("AddMod", target.GetPhotonView().owner, new object[]
								{
									"SPE" + change
								});
							}
							else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.EnergyRegen)
							{
								CharacterData.Data.gameObject.GetPhotonView().RPC("AddMod", target.GetPhotonView().owner, new object[]
								{
									"SK13" + change
								});
							}
							else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Defense)
							{
								target.GetPhotonView().RPC("RemoveDefensePenalty", target.GetPhotonView().owner, new object[]
								{
									change
								});
							}
							else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Damage)
							{
								CharacterData.Data.gameObject.GetPhotonView().RPC("AddMod", target.GetPhotonView().owner, new object[]
								{
									"SK01" + change
								});
							}
							else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.FireSpeed)
							{
								if (target.GetPhotonView().viewID == 0)
								{
									target.SendMessage("ChangeFirerate", change);
								}
								else
								{
									target.GetPhotonView().RPC("ChangeFirerate", target.GetPhotonView().owner, new object[]
									{
										change
									});
								}
							}
						}
					}
				}
				else if (target.GetComponent<Follower>())
				{
					// Followers react only to a Health stat; every other stat target leaves them
					// unchanged, and nothing is undone for them later.
					if (isNew && this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Health)
					{
						float HealthRestored;
						if (this.SupportItemStats.ByPercent)
						{
							HealthRestored = target.GetComponent<Follower>().HealByPerAndShow(change / 100f);
						}
						else
						{
							HealthRestored = target.GetComponent<Follower>().Heal(change);
						}
						base.gameObject.transform.parent.parent.gameObject.SendMessage("GiveHeal", HealthRestored);
					}
				}
				else if (target.GetComponent<VehicleScript>() || target.GetComponent<Health>())
				{
					// Vehicles and other Health objects also react only to Health, and the heal
					// always goes through their Health component.
					if (isNew && this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Health)
					{
						float HealthRestored;
						if (this.SupportItemStats.ByPercent)
						{
							HealthRestored = target.GetComponent<Health>().HealByPerAndShow(change / 100f);
						}
						else
						{
							HealthRestored = target.GetComponent<Health>().Heal(change);
						}
						base.gameObject.transform.parent.parent.gameObject.SendMessage("GiveHeal", HealthRestored);
					}
				}
				else if (target.GetComponent<EnemyController>())
				{
					// For enemies, the change is a penalty handled on the master client. Percent
					// mode scales the enemy's current Defense or Damage: a change of 30 on Damage
					// 40 gives 12. Flat mode sends the raw value boxed as object.
					if (isNew)
					{
						if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Defense)
						{
							target.GetPhotonView().RPC("AddDefensePenalty", PhotonTargets.MasterClient, new object[]
							{
								this.SupportItemStats.ByPercent ? change / 100f * target.GetComponent<EnemyController>().Defense : (object)change
							});
						}
						else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Damage)
						{
							target.GetPhotonView().RPC("AddDamagePenalty", PhotonTargets.MasterClient, new object[]
							{
								this.SupportItemStats.ByPercent ? change / 100f * target.GetComponent<EnemyController>().Damage : (object)change
							});
						}
					}
				}
				// Removing each current target leaves PreviousTargets holding only last-pass
				// targets that are no longer in range, which the next loop undoes.
				if (this.PreviousTargets.Contains(target))
				{
					this.PreviousTargets.Remove(target);
				}
			}

			// Undoes the change for targets that left range. Entries destroyed since the last pass
			// are skipped. Only players and enemies are undone, since other targets only ever
			// received a heal.
			for (int cnt2 = 0; cnt2 < this.PreviousTargets.Count; cnt2++)
			{
				GameObject target = this.PreviousTargets[cnt2];
				if (target == null)
				{
					continue;
				}
				var change = this.SupportItemStats.ChangeValues[this.Rarity];
				if (target.GetComponent<PlayerScript>())
				{
					if (this.SupportItemStats.ByPercent)
					{
						if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.HealthRegen)
						{
							CharacterData.Data.gameObject.GetPhotonView().RPC("RemoveMod", target.GetPhotonView().owner, new object[]
							{
								"SK11" + change / 100f
							});
						}
						else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.EnergyRegen)
						{
							CharacterData.Data.gameObject.GetPhotonView().RPC("RemoveMod", target.GetPhotonView().owner, new object[]
							{
								"SK13" + change / 100f
							});
						}
						else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Speed)
						{
							CharacterData.Data.gameObject.GetPhotonView().RPC("RemoveMod", target.GetPhotonView().owner, new object[]
							{
								"SPE" + change
							});
						}
						else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Defense)
						{
							// The penalty is recomputed from the player's Defense at the moment of
							// leaving, not the value used when the bonus was applied.
							target.GetPhotonView().RPC("AddDefensePenalty", target.GetPhotonView().owner, new object[]
							{
								change / 100f * target.GetComponent<Health>().Defense
							});
						}
						else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Damage)
						{
							CharacterData.Data.gameObject.GetPhotonView().RPC("RemoveMod", target.GetPhotonView().owner, new object[]
							{
								"SK01" + change / 100f
							});
						}
						else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.FireSpeed)
						{
							if (target.GetPhotonView().viewID == 0)
							{
								target.SendMessage("ChangeFirerate", -(change / 100f));
							}
							else
							{
								target.GetPhotonView().RPC("ChangeFirerate", target.GetPhotonView().owner, new object[]
								{
									-(change / 100f)
								});
							}
						}
					}
					else
					{
						if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.HealthRegen)
						{
							CharacterData.Data.gameObject.GetPhotonView().RPC("RemoveMod", target.GetPhotonView().owner, new object[]
							{
								"SK11" + change
							});
						}
						else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.EnergyRegen)
						{
							CharacterData.Data.gameObject.GetPhotonView().RPC("RemoveMod", target.GetPhotonView().owner, new object[]
							{
								"SK13" + change
							});
						}
						else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Defense)
						{
							target.GetPhotonView().RPC("AddDefensePenalty", target.GetPhotonView().owner, new object[]
							{
								change
							});
						}
						else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Speed)
						{
							CharacterData.Data.gameObject.GetPhotonView().RPC("RemoveMod", target.GetPhotonView().owner, new object[]
							{
								"SPE" + change
							});
						}
						else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Damage)
						{
							CharacterData.Data.gameObject.GetPhotonView().RPC("RemoveMod", target.GetPhotonView().owner, new object[]
							{
								"SK01" + change
							});
						}
						else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.FireSpeed)
						{
							if (target.GetPhotonView().viewID == 0)
							{
								target.SendMessage("ChangeFirerate", -change);
							}
							else
							{
								target.GetPhotonView().RPC("ChangeFirerate", target.GetPhotonView().owner, new object[]
								{
									-change
								});
							}
						}
					}
					// Ends the networked buff display for a player who left range, but only when
					// the player has a network view ID.
					if (target.GetPhotonView().viewID != 0)
					{
						target.GetPhotonView().RPC("DisableBuffNet", PhotonTargets.All, new object[]
						{
							this.SupportItemStats.ID,
							PhotonNetwork.playerName
						});
					}
				}
				else if (target.GetComponent<EnemyController>())
				{
					// An enemy that left range has its penalty removed on the master client, sized
					// from its current stat in percent mode.
					if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Defense)
					{
						target.GetPhotonView().RPC("RemoveDefensePenalty", PhotonTargets.MasterClient, new object[]
						{
							this.SupportItemStats.ByPercent ? change / 100f * target.GetComponent<EnemyController>().Defense : (object)change
						});
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Damage)
					{
						target.GetPhotonView().RPC("RemoveDamagePenalty", PhotonTargets.MasterClient, new object[]
						{
							this.SupportItemStats.ByPercent ? change / 100f * target.GetComponent<EnemyController>().Damage : (object)change
						});
					}
				}
			}

			// Repeat waits Break seconds per pass: TimeLasts 5 with Break 1 runs passes at 0, 1,
			// 2, 3 and 4 and stops when TimePassed reaches 5. A Break of 0 never advances
			// TimePassed, so the loop does not end on its own.
			if (this.SupportItemStats.TimeSpend == BuffSkills.Active.TimeSpendings.Repeat)
			{
				yield return new WaitForSeconds(this.SupportItemStats.Break);
				TimePassed += this.SupportItemStats.Break;
				// Everything targeted this pass becomes previous. The next pass skips these
				// targets as already changed and undoes any that are gone.
				this.PreviousTargets = new List<GameObject>();
				for (int cnt = 0; cnt < this.AllTheTargets.Count; cnt++)
				{
					this.PreviousTargets.Add(this.AllTheTargets[cnt]);
				}
			}
			else if (this.SupportItemStats.TimeSpend == BuffSkills.Active.TimeSpendings.WhileIn)
			{
				// WhileIn checks every quarter second, so TimeLasts 2 gives eight passes. Targets
				// are changed on entering and restored within about 0.25 seconds of leaving.
				yield return new WaitForSeconds(0.25f);
				TimePassed += 0.25f;
				this.PreviousTargets = new List<GameObject>();
				for (int cnt = 0; cnt < this.AllTheTargets.Count; cnt++)
				{
					this.PreviousTargets.Add(this.AllTheTargets[cnt]);
				}
			}
			else
			{
				// Any other mode runs a single pass. TimePassed is set above TimeLasts, so the
				// while condition fails after one wait of TimeLasts.
				TimePassed = this.SupportItemStats.TimeLasts + 0.1f;
				yield return new WaitForSeconds(this.SupportItemStats.TimeLasts);
			}
		}
		while (TimePassed < this.SupportItemStats.TimeLasts);

		// Final undo for everything still targeted. PreviousTargets is emptied first, so enemies
		// still in range are undone here as well and not skipped by the Contains check.
		this.PreviousTargets = new List<GameObject>();
		// Targets from the last pass are undone even if they left during the final wait; targets
		// destroyed meanwhile are skipped.
		for (int cnt = 0; cnt < this.AllTheTargets.Count; cnt++)
		{
			GameObject target = this.AllTheTargets[cnt];
			if (target == null)
			{
				continue;
			}
			var change = this.SupportItemStats.ChangeValues[this.Rarity];
			if (target.GetComponent<PlayerScript>())
			{
				// Each undo here mirrors the apply step, with the same scaling and string
				// building, including raw Speed in percent mode.
				if (this.SupportItemStats.ByPercent)
				{
					if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.HealthRegen)
					{
						CharacterData.Data.gameObject.GetPhotonView().RPC("RemoveMod", target.GetPhotonView().owner, new object[]
						{
							"SK11" + change / 100f
						});
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.EnergyRegen)
					{
						CharacterData.Data.gameObject.GetPhotonView().RPC("RemoveMod", target.GetPhotonView().owner, new object[]
						{
							"SK13" + change / 100f
						});
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Defense)
					{
						target.GetPhotonView().RPC("AddDefensePenalty", target.GetPhotonView().owner, new object[]
						{
							change / 100f * target.GetComponent<Health>().Defense
						});
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Speed)
					{
						CharacterData.Data.gameObject.GetPhotonView().RPC("RemoveMod", target.GetPhotonView().owner, new object[]
						{
							"SPE" + change
						});
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Damage)
					{
						CharacterData.Data.gameObject.GetPhotonView().RPC("RemoveMod", target.GetPhotonView().owner, new object[]
						{
							"SK01" + change / 100f
						});
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.FireSpeed)
					{
						if (target.GetPhotonView().viewID == 0)
						{
							target.SendMessage("ChangeFirerate", -(change / 100f));
						}
						else
						{
							target.GetPhotonView().RPC("ChangeFirerate", target.GetPhotonView().owner, new object[]
							{
								-(change / 100f)
							});
						}
					}
				}
				else
				{
					if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.HealthRegen)
					{
						CharacterData.Data.gameObject.GetPhotonView().RPC("RemoveMod", target.GetPhotonView().owner, new object[]
						{
							"SK11" + change
						});
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.EnergyRegen)
					{
						CharacterData.Data.gameObject.GetPhotonView().RPC("RemoveMod", target.GetPhotonView().owner, new object[]
						{
							"SK13" + change
						});
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Speed)
					{
						CharacterData.Data.gameObject.GetPhotonView().RPC("RemoveMod", target.GetPhotonView().owner, new object[]
						{
							"SPE" + change
						});
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Defense)
					{
						target.GetPhotonView().RPC("AddDefensePenalty", target.GetPhotonView().owner, new object[]
						{
							change
						});
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Damage)
					{
						CharacterData.Data.gameObject.GetPhotonView().RPC("RemoveMod", target.GetPhotonView().owner, new object[]
						{
							"SK01" + change
						});
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.FireSpeed)
					{
						if (target.GetPhotonView().viewID == 0)
						{
							target.SendMessage("ChangeFirerate", -change);
						}
						else
						{
							target.GetPhotonView().RPC("ChangeFirerate", target.GetPhotonView().owner, new object[]
							{
								-change
							});
						}
					}
				}
				// Ends the networked buff display for each player that still had the effect, again
				// only when it has a network view ID.
				if (target.GetPhotonView().viewID != 0)
				{
					target.GetPhotonView().RPC("DisableBuffNet", PhotonTargets.All, new object[]
					{
						this.SupportItemStats.ID,
						PhotonNetwork.playerName
					});
				}
			}
			else if (target.GetComponent<EnemyController>())
			{
				if (!this.PreviousTargets.Contains(target))
				{
					if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Defense)
					{
						target.GetPhotonView().RPC("RemoveDefensePenalty", PhotonTargets.MasterClient, new object[]
						{
							this.SupportItemStats.ByPercent ? change / 100f * target.GetComponent<EnemyController>().Defense : (object)change
						});
					}
					else if (this.SupportItemStats.StatTarget == BuffSkills.Active.StatTargets.Damage)
					{
						target.GetPhotonView().RPC("RemoveDamagePenalty", PhotonTargets.MasterClient, new object[]
						{
							this.SupportItemStats.ByPercent ? change / 100f * target.GetComponent<EnemyController>().Damage : (object)change
						});
					}
				}
			}
			if (this.PreviousTargets.Contains(target))
			{
				this.PreviousTargets.Remove(target);
			}
		}
		// Both lists are emptied before the Destroy below. OnDestroy, which runs when this object
		// is destroyed, then finds no targets and does not undo the change a second time.
		this.AllTheTargets = new List<GameObject>();
		this.PreviousTargets = new List<GameObject>();
		// Unity's bool conversion is false for destroyed objects, so an Icon already removed
		// elsewhere is left alone.
		if (Icon)
		{
			Object.Destroy(Icon);
		}
		if (base.gameObject)
		{
			Object.Destroy(base.gameObject);
		}
	}

	/// <summary>
	/// Stats of the running effect, set only by AssignStats. OnDestroy reads it only when there are
	/// targets, which exist only after AssignStats has run.
	/// </summary>
	private BuffSkills.Active SupportItemStats;
	/// <summary>
	/// Index into SupportItemStats.ChangeValues, used for every amount applied or undone.
	/// </summary>
	private int Rarity;
	/// <summary>
	/// Targets found in the most recent pass. OnDestroy uses this list to undo an effect that is
	/// interrupted.
	/// </summary>
	private List<GameObject> AllTheTargets = new List<GameObject>();
	/// <summary>
	/// Targets from the previous pass. Entries still in range are skipped as already changed, and
	/// entries no longer in range are undone.
	/// </summary>
	private List<GameObject> PreviousTargets = new List<GameObject>();
}
