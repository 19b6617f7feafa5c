/*
 * Drives a skill-point panel where a pool of Player_Level * 2 points is spent on skills whose
 * index is the same across all the parallel lists below, and bars, "n/max" labels and effect
 * labels are redrawn as points change. SetpointAt loads one skill's level by name. AddPointAt
 * stages a point as pending, AddAllUnsavedPoints sends pending points out by message, and
 * ResetAllUnsavedPoints drops them. SendAddPointAt commits a point at once and applies its effect
 * to CharacterData. The remaining count lives in AvailablePointsText and is parsed back with
 * int.Parse, so that label must hold a plain integer. LateUpdate recolours icons and toggles
 * level-gated group locks while an object named SkillsUpdates exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Index i in PointsAssigned, PointsCost, PointsMaxAssigned, AddsAssigned, SkillsNames, SkillsBars,
/// SkillsTexts and SkillsAddTexts all refer to the same skill, and the branches below choose label
/// formats and effect keys by index 0 to 18, so the lists must be ordered to match them.
/// </summary>
public class SkillManagerV2 : MonoBehaviour
{	
	/// <summary>
	/// Set in Awake; if several instances exist, this field points to the last one to wake.
	/// </summary>
	public  static SkillManagerV2       Skills;
	
		public Text						RemainingPointsText;
	
	public GameObject					RemainingPointsTextDesc;
	public GameObject					ImageTextRemaining;
	
	public GameObject[]                     SkillGroupLock;
		
	/// <summary>
	/// Saved points per skill; they decide how much of the pool is spent (points times PointsCost)
	/// and whether LateUpdate shows the icon in SkillOn.
	/// </summary>
	public List<int>                        PointsAssigned            = new List<int>();
	
	/// <summary>
	/// Points staged by AddPointAtUnsaved and not yet sent; sized to PointsAssigned in Awake and
	/// cleared by AddAllUnsavedPoints, ResetAllUnsavedPoints and SendResetSkills.
	/// </summary>
	private List<int>                       PointsAssignedAndNotSaved = new List<int>();
	
	public Color                            SkillOn;
	
	public Color                            SkillOff;
	
	/// <summary>
	/// Points taken from the pool for each point placed in the skill.
	/// </summary>
	public List<int>                        PointsCost                = new List<int>();
	
	/// <summary>
	/// Cap on a skill's points and the denominator of its bar fill.
	/// </summary>
	public List<int>                        PointsMaxAssigned         = new List<int>();
	
	/// <summary>
	/// Effect gained per point; labels show points times this times 100 as a percent, e.g. 3 points
	/// at 0.05 show 15%.
	/// </summary>
	public List<float>                      AddsAssigned              = new List<float>();
	
	/// <summary>
	/// Searched by SetpointAt to turn a name into an index, and sent as the payload of
	/// AddSkillPoint messages.
	/// </summary>
	public List<string>                     SkillsNames               = new List<string>();
	
	/// <summary>
	/// Player level a skill needs; a skill whose index is past the end of this list has no level
	/// gate.
	/// </summary>
	public List<int>                        SkillsLevelUnlock         = new List<int>();

	public List<Image>                      SkillsBars                = new List<Image>();
	
	/// <summary>
	/// Holds the remaining points as text; the methods read it back with int.Parse, so any
	/// non-integer text makes them throw.
	/// </summary>
	public Text                             AvailablePointsText;
		
	public Text[]                      		SkillsTexts;
	
	public Text[]                      		SkillsAddTexts;
	
	/// <summary>
	/// Read by SendAddPointAt as its gate; set only by SendResetSkills and CheckPointsLeft, while
	/// the other methods use local variables of the same name and leave this field as it was.
	/// </summary>
	private int PointsLeft;
	
	/// <summary>
	/// Registers the instance and prepares the pending list before any point can be staged.
	/// </summary>
	void Awake()
	{
		Skills = this;
		
		// Adds one zero per saved skill so the pending list can be indexed by the same skill
		// index; without it AddPointAtUnsaved and the reset loops would go out of range.
		if(PointsAssignedAndNotSaved.Count == 0)
		{
			for(int i = 0; i < PointsAssigned.Count; ++i)
			{
				PointsAssignedAndNotSaved.Add(0);
			}
		}
		
		// Bars start empty until SetpointAt or a reset method fills them.
		for(int i = 0; i < SkillsBars.Count; ++i)
		{
			SkillsBars[i].fillAmount = 0;
		}
	}
	
	/// <summary>
	/// Applies one skill's point count, given by name and as text, writing its modifier into
	/// PlayerSkillsMods and deducting its cost from the shown remaining points. Unknown names and
	/// "0" are ignored, so a zero-point skill keeps whatever the panel already shows.
	/// </summary>
	public void SetpointAt(string Skill,string Points)
	{
		int Value = SkillsNames.IndexOf(Skill);
		
		if(Value != -1 && Points != "0")
		{
			if(SkillsLevelUnlock.Count > Value)
			{
				// Player_Level is a string parsed on every check; a skill still above the player's
				// level is left untouched.
				if(SkillsLevelUnlock[Value] > int.Parse(CharacterData.Data.chara.Player_Level))
				{
					return;
				}
			}
			
			// Local copy of the shown count; each call subtracts from what is shown now, so
			// loading every skill in turn needs the label to hold the full pool first. E.g. shown
			// 10, cost 2, Points "3" leaves 4.
			int PointsLeft = int.Parse(AvailablePointsText.text);
			
			// Modifier is points times the per-point step, e.g. "3" and 0.05 give 0.15.
			CharacterData.Data.chara.PlayerSkillsMods[Value] = int.Parse(Points) * AddsAssigned[Value];
			
			// These indices show the modifier as a signed percent, e.g. 0.15 gives "+15%".
			if(Value == 1 || Value == 3 || Value == 4 || Value == 5 || Value == 7 ||
			   Value == 9 || Value == 10 || Value == 11 || Value == 12 || Value == 13 ||
			   Value == 17 || Value == 18)
			{
				SkillsAddTexts[Value].text = "+" + Math.Round(CharacterData.Data.chara.PlayerSkillsMods[Value] * 100f,0) + "%";
				
				PointsAssigned[Value] = int.Parse(Points);
				
				PointsLeft -= (int.Parse(Points) * PointsCost[Value]);
			}
			else if(Value == 0 || Value == 2 || Value == 6 || Value == 8 || Value == 16)
			{
				SkillsAddTexts[Value].text = Math.Round(CharacterData.Data.chara.PlayerSkillsMods[Value] * 100f,0) + "%";
					
				PointsAssigned[Value] = int.Parse(Points);
				
				PointsLeft -= (int.Parse(Points) * PointsCost[Value]);
			}
			else if(Value == 14)
			{
				SkillsAddTexts[Value].text = (5f - CharacterData.Data.chara.PlayerSkillsMods[Value]) + " SEC";
				
				PointsAssigned[Value] = int.Parse(Points);
				
				PointsLeft -= (int.Parse(Points) * PointsCost[Value]);
			}
			else if(Value == 15)
			{
				SkillsAddTexts[Value].text = "ENABLED";
				
				PointsAssigned[Value] = 1;
				
				PointsLeft -= PointsCost[Value];
			}
			
			// Label and bar use the Points text as given, even for index 15 where PointsAssigned
			// was set to 1.
			SkillsTexts[Value].text = Points + "/" + PointsMaxAssigned[Value];
			
			SkillsBars[Value].fillAmount = int.Parse(Points) / (float)PointsMaxAssigned[Value];
			
			AvailablePointsText.text = PointsLeft + "";
			
			// The badge, its image and caption show only while the count text is not exactly "0";
			// a negative count still shows them.
			if(AvailablePointsText.text != "0")
			{
				RemainingPointsText.gameObject.SetActive(true);
				ImageTextRemaining.SetActive(true);
				RemainingPointsTextDesc.SetActive(true);
				
				RemainingPointsText.text = AvailablePointsText.text;
			}
			else
			{
				ImageTextRemaining.SetActive(false);
				RemainingPointsTextDesc.SetActive(false);
				RemainingPointsText.gameObject.SetActive(false);
				RemainingPointsText.text = string.Empty;
			}
		}
	}
	
	
	/// <summary>
	/// Copies the shown remaining points into the PointsLeft field that SendAddPointAt checks.
	/// </summary>
	private void CheckPointsLeft()
	{
		PointsLeft = int.Parse(AvailablePointsText.text);
	}
		
	
	/// <summary>
	/// Entry for staging one point: -1 means no skill and is ignored, locked skills and skills
	/// costing more than the shown count are refused, and the rest goes to AddPointAtUnsaved.
	/// </summary>
	public void AddPointAt(int  skillId)
	{
		if(skillId != -1)
		{
			
			if(SkillsLevelUnlock.Count > skillId)
			{
				if(SkillsLevelUnlock[skillId] > int.Parse(CharacterData.Data.chara.Player_Level))
				{
					return;
				}
			}
			
			if(PointsCost[skillId] <= int.Parse(AvailablePointsText.text))
			{
				AddPointAtUnsaved(skillId);
			}
			
		}
	}
	
	/// <summary>
	/// Drops staged points: rebuilds the pool from saved points only and redraws each skill at its
	/// saved level. E.g. level 5 gives 10; saved 2 points at cost 1 and 1 point at cost 3 leave 5.
	/// </summary>
	private void ResetAllUnsavedPoints()
	{
		int PointsLeft = int.Parse(CharacterData.Data.chara.Player_Level) * 2;
		
		for(int i = 0; i < PointsAssigned.Count; ++i)
		{
			PointsLeft -= (PointsAssigned[i] * PointsCost[i]);
			
			// Effect labels come from PlayerSkillsMods, which holds saved modifiers rather than
			// staged ones; index 15 keeps its current label.
			if(i == 1 || i == 3 || i == 4 || i == 5 || i == 7 || 
			   i == 9 || i == 10 || i == 11 || i == 12 || i == 13 ||
			   i == 17 || i == 18)
			{
				SkillsAddTexts[i].text = "+" + Math.Round(CharacterData.Data.chara.PlayerSkillsMods[i] * 100f,0) + "%";
			}
			else if(i == 0 || i == 2 || i == 6 || i == 8 || i == 16)
			{
				SkillsAddTexts[i].text = Math.Round(CharacterData.Data.chara.PlayerSkillsMods[i] * 100f,0) + "%";
			}
			else if(i == 14)
			{
				SkillsAddTexts[i].text = (5f - CharacterData.Data.chara.PlayerSkillsMods[i]) + " SEC";
			}
			
			SkillsBars[i].fillAmount = PointsAssigned[i] / (float)PointsMaxAssigned[i];
			
			SkillsTexts[i].text = PointsAssigned[i] + "/" + PointsMaxAssigned[i];
			
			PointsAssignedAndNotSaved[i] = 0;
		}
		
		// Both labels get the count before the check below, which clears the badge text again when
		// the count is "0".
		RemainingPointsText.text = PointsLeft + "";
		AvailablePointsText.text = PointsLeft + "";
		
		if(AvailablePointsText.text != "0")
		{
			RemainingPointsText.gameObject.SetActive(true);
			ImageTextRemaining.SetActive(true);
			RemainingPointsTextDesc.SetActive(true);
		}
		else
		{
			ImageTextRemaining.SetActive(false);
			RemainingPointsTextDesc.SetActive(false);
			RemainingPointsText.gameObject.SetActive(false);
			RemainingPointsText.text = string.Empty;
		}
	}
	
	/// <summary>
	/// Commits staged points by sending one AddSkillPoint message per point, then rebuilds the
	/// shown pool from PointsAssigned.
	/// </summary>
	private void AddAllUnsavedPoints()
	{
		for(int i = 0; i < PointsAssignedAndNotSaved.Count; ++i)
		{
			if(PointsAssignedAndNotSaved[i] != 0)
			{
				// E.g. three staged points on a skill send three messages carrying its name.
				int DivFit = PointsAssignedAndNotSaved[i];
				for(int Index = 0; Index < DivFit; ++Index)
				{
					
					SocketManagerV2.ZENRELORSockets.SendMessage("AddSkillPoint",SkillsNames[i]);
				}
								
				// Cleared so a second call sends nothing more for this skill.
				PointsAssignedAndNotSaved[i] = 0;
			}
		}
		
		// PointsAssigned is not raised here, so the count shown afterwards deducts only points
		// already saved, not the ones just sent.
		int PointsLeft = int.Parse(CharacterData.Data.chara.Player_Level) * 2;
		
		for(int i = 0; i < PointsAssigned.Count; ++i)
		{
			PointsLeft -= (PointsAssigned[i] * PointsCost[i]);
		}
		
		AvailablePointsText.text = PointsLeft + "";
		RemainingPointsText.text = PointsLeft + "";
		
		if(AvailablePointsText.text != "0")
		{
			RemainingPointsText.gameObject.SetActive(true);
			ImageTextRemaining.SetActive(true);
			RemainingPointsTextDesc.SetActive(true);
		}
		else
		{
			ImageTextRemaining.SetActive(false);
			RemainingPointsTextDesc.SetActive(false);
			RemainingPointsText.gameObject.SetActive(false);
			RemainingPointsText.text = string.Empty;
		}
	}
	
	/// <summary>
	/// Stages one point: saved plus staged points are checked against the cap, the cost comes off
	/// the shown count, and labels show the combined total. CharacterData is not touched.
	/// </summary>
	private void AddPointAtUnsaved(int skillId)
	{
				
		// A point is added only when saved plus staged is below PointsMaxAssigned and the shown
		// count is both positive and at least the cost.
		if(PointsAssigned[skillId] + PointsAssignedAndNotSaved[skillId] < PointsMaxAssigned[skillId])
		{
			if(int.Parse(AvailablePointsText.text) > 0)
			{			
				if(int.Parse(AvailablePointsText.text) >= PointsCost[skillId])
				{
					if(PointsAssigned[skillId] + PointsAssignedAndNotSaved[skillId] < PointsMaxAssigned[skillId])
					{				
						
						PointsAssignedAndNotSaved[skillId]++;
						
						// E.g. 2 saved, 1 staged, cap 5 give a fill of 0.6 and the label "3/5".
						SkillsBars[skillId].fillAmount = (PointsAssigned[skillId] + PointsAssignedAndNotSaved[skillId]) / (float)PointsMaxAssigned[skillId];
						
						SkillsTexts[skillId].text = (PointsAssigned[skillId] + PointsAssignedAndNotSaved[skillId]) + "/" + PointsMaxAssigned[skillId];
						
						// The deduction re-parses the label, so the label is the only running
						// tally of staged spending.
						AvailablePointsText.text = (int.Parse(AvailablePointsText.text) - PointsCost[skillId]) + "";
						
						// Effect labels are computed from points times step, not read from
						// PlayerSkillsMods, because staged points have no modifier yet; index 0 is
						// shown unrounded.
						if(skillId == 0)
						{
							SkillsAddTexts[skillId].text = ((PointsAssigned[skillId] + PointsAssignedAndNotSaved[skillId]) * AddsAssigned[skillId] * 100f) + "%";
						}
						else if(skillId == 1)
						{
							SkillsAddTexts[skillId].text = "+" + Math.Round((PointsAssigned[skillId] + PointsAssignedAndNotSaved[skillId]) * AddsAssigned[skillId] * 100f,0) + "%";
						}
						else if(skillId == 2)
						{
							SkillsAddTexts[skillId].text = Math.Round((PointsAssigned[skillId] + PointsAssignedAndNotSaved[skillId]) * AddsAssigned[skillId] * 100f,0) + "%";
						}						
						else if(skillId == 3)
						{
							SkillsAddTexts[skillId].text = "+" + Math.Round((PointsAssigned[skillId] + PointsAssignedAndNotSaved[skillId]) * AddsAssigned[skillId] * 100f,0) + "%";
						}						
						else if(skillId == 4)
						{
							SkillsAddTexts[skillId].text = "+" + Math.Round((PointsAssigned[skillId] + PointsAssignedAndNotSaved[skillId]) * AddsAssigned[skillId] * 100f,0) + "%";
						}
						else if(skillId == 5)
						{
							SkillsAddTexts[skillId].text = "+" + Math.Round((PointsAssigned[skillId] + PointsAssignedAndNotSaved[skillId]) * AddsAssigned[skillId] * 100f,0) + "%";
						}
						else if(skillId == 6)
						{
							SkillsAddTexts[skillId].text = Math.Round((PointsAssigned[skillId] + PointsAssignedAndNotSaved[skillId]) * AddsAssigned[skillId] * 100f,0) + "%";
						}
						else if(skillId == 7)
						{
							SkillsAddTexts[skillId].text = "+" + Math.Round((PointsAssigned[skillId] + PointsAssignedAndNotSaved[skillId]) * AddsAssigned[skillId] * 100f,0) + "%";
						}
						else if(skillId == 8)
						{
							SkillsAddTexts[skillId].text = Math.Round((PointsAssigned[skillId] + PointsAssignedAndNotSaved[skillId]) * AddsAssigned[skillId] * 100f,0) + "%";
						}
						else if(skillId == 9)
						{
							SkillsAddTexts[skillId].text = "+" + Math.Round((PointsAssigned[skillId] + PointsAssignedAndNotSaved[skillId]) * AddsAssigned[skillId] * 100f,0) + "%";
						}
						else if(skillId == 10)
						{
							SkillsAddTexts[skillId].text = "+" + Math.Round((PointsAssigned[skillId] + PointsAssignedAndNotSaved[skillId]) * AddsAssigned[skillId] * 100f,0) + "%";
						}
						else if(skillId == 11)
						{
							SkillsAddTexts[skillId].text = "+" + Math.Round((PointsAssigned[skillId] + PointsAssignedAndNotSaved[skillId]) * AddsAssigned[skillId] * 100f,0) + "%";
						}
						else if(skillId == 12)
						{
							SkillsAddTexts[skillId].text = "+" + Math.Round((PointsAssigned[skillId] + PointsAssignedAndNotSaved[skillId]) * AddsAssigned[skillId] * 100f,0) + "%";
						}
						else if(skillId == 13)
						{
							SkillsAddTexts[skillId].text = "+" + Math.Round((PointsAssigned[skillId] + PointsAssignedAndNotSaved[skillId]) * AddsAssigned[skillId] * 100f,0) + "%";
						}
						else if(skillId == 14)
						{
							// E.g. 4 points at 0.5 give 5 - 2 = "3 SEC".
							SkillsAddTexts[skillId].text = (5f - (PointsAssigned[skillId] + PointsAssignedAndNotSaved[skillId]) * AddsAssigned[skillId]) + " SEC";
						}
						else if(skillId == 15)
						{
							SkillsAddTexts[skillId].text = "ENABLED";
						}
						else if(skillId == 16)
						{
							SkillsAddTexts[skillId].text = Math.Round((PointsAssigned[skillId] + PointsAssignedAndNotSaved[skillId]) * AddsAssigned[skillId] * 100f,0) + "%";
						}
						else if(skillId == 17)
						{
							SkillsAddTexts[skillId].text = Math.Round((PointsAssigned[skillId] + PointsAssignedAndNotSaved[skillId]) * AddsAssigned[skillId] * 100f,0) + "%";
						}
						else if(skillId == 18)
						{
							SkillsAddTexts[skillId].text = Math.Round((PointsAssigned[skillId] + PointsAssignedAndNotSaved[skillId]) * AddsAssigned[skillId] * 100f,0) + "%";
						}
					}
				}
			}
		}
		
		// Badge visibility is refreshed even when no point was added.
		if(AvailablePointsText.text != "0")
		{
			RemainingPointsText.gameObject.SetActive(true);
			
			ImageTextRemaining.SetActive(true);
			RemainingPointsTextDesc.SetActive(true);
			RemainingPointsText.text = AvailablePointsText.text;
		}
		else
		{
			ImageTextRemaining.SetActive(false);
			RemainingPointsTextDesc.SetActive(false);
			RemainingPointsText.gameObject.SetActive(false);
			RemainingPointsText.text = string.Empty;
		}
	}
	
	/// <summary>
	/// Commits one point at once: raises PointsAssigned, charges the cost to both the PointsLeft
	/// field and the shown label, and registers the skill's effect with CharacterData through
	/// AddMod, AddBase or the Radar flag.
	/// </summary>
	public void SendAddPointAt(int  skillId)
	{
		// PointsLeft here is the field, not the label; it stays 0 until SendResetSkills or
		// CheckPointsLeft sets it, and until then every call is refused.
		if(skillId != -1 && PointsLeft != 0)
		{
			
			if(SkillsLevelUnlock.Count > skillId)
			{
				if(SkillsLevelUnlock[skillId] > int.Parse(CharacterData.Data.chara.Player_Level))
				{
					return;
				}
			}
			
			// Only saved points are compared with the cap; staged points are not counted.
			if(PointsAssigned[skillId] < PointsMaxAssigned[skillId])
			{
				if(int.Parse(AvailablePointsText.text) > 0)
				{			
					if(PointsLeft >= PointsCost[skillId])
					{
						if(PointsAssigned[skillId] < PointsMaxAssigned[skillId])
						{			
							
							PointsLeft -= (PointsCost[skillId]);
							
							PointsAssigned[skillId]++;
							
							SkillsBars[skillId].fillAmount = PointsAssigned[skillId] / (float)PointsMaxAssigned[skillId];
							
							SkillsTexts[skillId].text = PointsAssigned[skillId] + "/" + PointsMaxAssigned[skillId];
							
							AvailablePointsText.text = (int.Parse(AvailablePointsText.text) - PointsCost[skillId]) + "";
							
							if(skillId == 0)
							{
								SkillsAddTexts[skillId].text = Math.Round(PointsAssigned[skillId] * AddsAssigned[skillId] * 100f, 0) + "%";
								
								// The key is the prefix followed by the per-point step as text,
								// e.g. "SK00" and 0.05 give "SK000.05"; the call is made once per
								// committed point.
								CharacterData.Data.AddMod("SK00" + AddsAssigned[0],0);
							}
							else if(skillId == 1)
							{
								SkillsAddTexts[skillId].text = "+" + Math.Round(PointsAssigned[skillId] * AddsAssigned[skillId] * 100f,0) + "%";
								
								CharacterData.Data.AddMod("SK01" + AddsAssigned[1],0);
							}
							else if(skillId == 2)
							{
								SkillsAddTexts[skillId].text = Math.Round(PointsAssigned[skillId] * AddsAssigned[skillId] * 100f,0) + "%";
								
								CharacterData.Data.AddMod("SK02" + AddsAssigned[2],0);
							}						
							else if(skillId == 3)
							{
								SkillsAddTexts[skillId].text = "+" + Math.Round(PointsAssigned[skillId] * AddsAssigned[skillId] * 100f,0) + "%";
								
								CharacterData.Data.AddMod("SK03" + AddsAssigned[3],0);
							}						
							else if(skillId == 4)
							{
								SkillsAddTexts[skillId].text = "+" + Math.Round(PointsAssigned[skillId] * AddsAssigned[skillId] * 100f,0) + "%";
								
								CharacterData.Data.AddMod("SK04" + AddsAssigned[4],0);
								
								// The weight limit becomes the body item's weight scaled by one
								// plus PlayerSkillsMods[4] as read after the AddMod call,
								// truncated to int: weight 15 with 0.1 gives 16.5, stored as 16.
								// IndexOf returns -1 when no item has the equipped UID, and
								// indexing a List with -1 throws.
								Inventory.MyItemInventory.WeightMax = (int)(float.Parse(CharacterData.Data.Inv_Items.Item_Weight[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_UID)]) + float.Parse(CharacterData.Data.Inv_Items.Item_Weight[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_UID)]) * CharacterData.Data.chara.PlayerSkillsMods[4]);
								
								// Refreshes cached weights for five equip profiles; each profile
								// list holds item UIDs from slot 2 up to Count-3, and its last two
								// slots receive weights as strings.
								for(int ItemIndex = 0; ItemIndex < 5; ItemIndex++)
								{
									float tmpWeight = 0;
									
									int ItemInList = -1;
									
									for(int ProfileIndex = 2; ProfileIndex < CharacterData.Data.chara.EquipedProfileUIDs[ItemIndex].Count - 2; ++ProfileIndex)
									{
										ItemInList = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.EquipedProfileUIDs[ItemIndex][ProfileIndex]);
										
										// Slot 3's item weight, scaled like the weight limit, goes
										// into the second-to-last slot; other slots with a known
										// item add their raw weight to the total written into the
										// last slot.
										if(ProfileIndex == 3)
										{	
											CharacterData.Data.chara.EquipedProfileUIDs[ItemIndex][CharacterData.Data.chara.EquipedProfileUIDs[ItemIndex].Count - 2] = (float.Parse(CharacterData.Data.Inv_Items.Item_Weight[ItemInList]) + float.Parse(CharacterData.Data.Inv_Items.Item_Weight[ItemInList]) * CharacterData.Data.chara.PlayerSkillsMods[4]).ToString();
										}
										else
										{
											if(ItemInList != -1)
											{
												tmpWeight += float.Parse(CharacterData.Data.Inv_Items.Item_Weight[ItemInList]);
											}
										}
									}
									
									CharacterData.Data.chara.EquipedProfileUIDs[ItemIndex][CharacterData.Data.chara.EquipedProfileUIDs[ItemIndex].Count - 1] = tmpWeight.ToString();							
								}
								
							}
							else if(skillId == 5)
							{
								SkillsAddTexts[skillId].text = "+" + Math.Round(PointsAssigned[skillId] * AddsAssigned[skillId] * 100f,0) + "%";
								
								CharacterData.Data.AddMod("SK05" + AddsAssigned[5],0);
							}
							else if(skillId == 6)
							{
								SkillsAddTexts[skillId].text = Math.Round(PointsAssigned[skillId] * AddsAssigned[skillId] * 100f,0) + "%";
								
								CharacterData.Data.AddMod("SK06" + AddsAssigned[6],0);
							}
							else if(skillId == 7)
							{
								SkillsAddTexts[skillId].text = "+" + Math.Round(PointsAssigned[skillId] * AddsAssigned[skillId] * 100f,0) + "%";
								
								CharacterData.Data.AddMod("SK07" + AddsAssigned[7],0);
							}
							else if(skillId == 8)
							{
								SkillsAddTexts[skillId].text = Math.Round(PointsAssigned[skillId] * AddsAssigned[skillId] * 100f,0) + "%";
								
								CharacterData.Data.AddMod("SK08" + AddsAssigned[8],0);
							}
							else if(skillId == 9)
							{
								SkillsAddTexts[skillId].text = "+" + Math.Round(PointsAssigned[skillId] * AddsAssigned[skillId] * 100f,0) + "%";
								
								CharacterData.Data.AddMod("SK09" + AddsAssigned[9],0);
							}
							else if(skillId == 10)
							{
								SkillsAddTexts[skillId].text = "+" + Math.Round(PointsAssigned[skillId] * AddsAssigned[skillId] * 100f,0) + "%";
								
								CharacterData.Data.AddMod("SK10" + AddsAssigned[10],0);
							}
							else if(skillId == 11)
							{
								SkillsAddTexts[skillId].text = "+" + Math.Round(PointsAssigned[skillId] * AddsAssigned[skillId] * 100f,0) + "%";
								
								CharacterData.Data.AddMod("SK11" + AddsAssigned[11],0);
							}
							else if(skillId == 12)
							{
								SkillsAddTexts[skillId].text = "+" + Math.Round(PointsAssigned[skillId] * AddsAssigned[skillId] * 100f,0) + "%";
								
								CharacterData.Data.AddMod("SK12" + AddsAssigned[12],0);
							}
							else if(skillId == 13)
							{
								SkillsAddTexts[skillId].text = "+" + Math.Round(PointsAssigned[skillId] * AddsAssigned[skillId] * 100f,0) + "%";
								
								CharacterData.Data.AddMod("SK13" + AddsAssigned[13],0);
							}
							else if(skillId == 14)
							{
								SkillsAddTexts[skillId].text = (5f - PointsAssigned[skillId] * AddsAssigned[skillId]) + " SEC";
								
								// Index 14 goes through AddBase rather than AddMod.
								CharacterData.Data.AddBase("SK14" + AddsAssigned[14]);
							}
							else if(skillId == 15)
							{
								SkillsAddTexts[skillId].text = "ENABLED";
								
								// Index 15 has no modifier entry; it only switches the Radar flag.
								CharacterData.Data.chara.Radar = true;
							}
							else if(skillId == 16)
							{
								SkillsAddTexts[skillId].text = Math.Round(PointsAssigned[skillId] * AddsAssigned[skillId] * 100f,0) + "%";
								
								CharacterData.Data.AddMod("SK16" + AddsAssigned[16],0);
							}
							else if(skillId == 17)
							{
								SkillsAddTexts[skillId].text = "+" + Math.Round(PointsAssigned[skillId] * AddsAssigned[skillId] * 100f,0) + "%";
								
								CharacterData.Data.AddMod("SK17" + AddsAssigned[17],0);
							}
							else if(skillId == 18)
							{
								SkillsAddTexts[skillId].text = "+" + Math.Round(PointsAssigned[skillId] * AddsAssigned[skillId] * 100f,0) + "%";
								
								CharacterData.Data.AddMod("SK18" + AddsAssigned[18],0);
							}
						}
					}
				}
			}
		}
		
		if(AvailablePointsText.text != "0")
		{
			RemainingPointsText.gameObject.SetActive(true);
			ImageTextRemaining.SetActive(true);
			RemainingPointsTextDesc.SetActive(true);
			
			RemainingPointsText.text = AvailablePointsText.text;
		}
		else
		{
			ImageTextRemaining.SetActive(false);
			RemainingPointsTextDesc.SetActive(false);
			RemainingPointsText.gameObject.SetActive(false);
			RemainingPointsText.text = string.Empty;
		}	
	}
	
	
	/// <summary>
	/// Sends a ResetSkills message to the socket object and changes no local state; SendResetSkills
	/// does the local reset.
	/// </summary>
	public void ResetSkills()
	{
		SocketManagerV2.ZENRELORSockets.SendMessage("ResetSkills");
	}
	
	/// <summary>
	/// Restores the full pool of Player_Level * 2, removes each skill's effect, and clears every
	/// label and bar.
	/// </summary>
	public void SendResetSkills()
	{
		AvailablePointsText.text = (int.Parse(CharacterData.Data.chara.Player_Level) * 2) + "";
		
		// Gives the PointsLeft field the value that SendAddPointAt then spends.
		PointsLeft = int.Parse(AvailablePointsText.text);
		
		if(AvailablePointsText.text != "0")
		{
			RemainingPointsText.gameObject.SetActive(true);
			ImageTextRemaining.SetActive(true);
			RemainingPointsTextDesc.SetActive(true);
			
			RemainingPointsText.text = AvailablePointsText.text;
		}
		else
		{
			ImageTextRemaining.SetActive(false);
			RemainingPointsTextDesc.SetActive(false);
			RemainingPointsText.gameObject.SetActive(false);
			RemainingPointsText.text = string.Empty;		
		}
		
		// Keys use the total effect, saved points times step, e.g. 3 points at 0.05 give
		// "SK010.15". These calls must come before the loop below, which zeroes PointsAssigned and
		// would turn every key into the prefix plus 0.
		CharacterData.Data.RemoveMod("SK00" + (PointsAssigned[0] * AddsAssigned[0]));
		CharacterData.Data.RemoveMod("SK01" + (PointsAssigned[1] * AddsAssigned[1]));
		CharacterData.Data.RemoveMod("SK02" + (PointsAssigned[2] * AddsAssigned[2]));
		CharacterData.Data.RemoveMod("SK03" + (PointsAssigned[3] * AddsAssigned[3]));
		CharacterData.Data.RemoveMod("SK04" + (PointsAssigned[4] * AddsAssigned[4]));
		CharacterData.Data.RemoveMod("SK05" + (PointsAssigned[5] * AddsAssigned[5]));
		CharacterData.Data.RemoveMod("SK06" + (PointsAssigned[6] * AddsAssigned[6]));
		CharacterData.Data.RemoveMod("SK07" + (PointsAssigned[7] * AddsAssigned[7]));
		CharacterData.Data.RemoveMod("SK08" + (PointsAssigned[8] * AddsAssigned[8]));
		CharacterData.Data.RemoveMod("SK09" + (PointsAssigned[9] * AddsAssigned[9]));
		CharacterData.Data.RemoveMod("SK10" + (PointsAssigned[10] * AddsAssigned[10]));
		CharacterData.Data.RemoveMod("SK11" + (PointsAssigned[11] * AddsAssigned[11]));
		CharacterData.Data.RemoveMod("SK12" + (PointsAssigned[12] * AddsAssigned[12]));
		CharacterData.Data.RemoveMod("SK13" + (PointsAssigned[13] * AddsAssigned[13]));
		// Index 14 pairs with RemoveBase, and index 15 is undone by clearing the Radar flag
		// instead of a key.
		CharacterData.Data.RemoveBase("SK14" + (PointsAssigned[14] * AddsAssigned[14]));
		CharacterData.Data.RemoveMod("SK16" + (PointsAssigned[16] * AddsAssigned[16]));
		CharacterData.Data.RemoveMod("SK17" + (PointsAssigned[17] * AddsAssigned[17]));
		CharacterData.Data.RemoveMod("SK18" + (PointsAssigned[18] * AddsAssigned[18]));
		
		CharacterData.Data.chara.Radar = false;
				
		for(int i = 0; i < PointsAssigned.Count; ++i)
		{
			PointsAssigned[i] = 0;
			SkillsTexts[i].text = "0/" + PointsMaxAssigned[i];
			
			if(i == 1 || i == 3 || i == 4 || i == 5 || i == 7 || 
			   i == 9 || i == 10 || i == 11 || i == 12 || i == 13 ||
			   i == 17 || i == 18)
			{
				SkillsAddTexts[i].text = "+0%";
			}
			else if(i == 0 || i == 2 || i == 6 || i == 8 || i == 16)
			{
				// These indices reset to "-0%", unlike the "+0%" of the first group.
				SkillsAddTexts[i].text = "-0%";
			}
			else if(i == 14)
			{
				SkillsAddTexts[i].text = "5 SEC";
			}
			else if(i == 15)
			{
				SkillsAddTexts[i].text = "DISABLED";
			}
			
			PointsAssignedAndNotSaved[i] = 0;
			
			SkillsBars[i].fillAmount = 0;
		}
		
		// Weight limit is rebuilt with PlayerSkillsMods[4] as it stands; this method does not set
		// that value itself.
		Inventory.MyItemInventory.WeightMax = (int)(float.Parse(CharacterData.Data.Inv_Items.Item_Weight[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_UID)]) + float.Parse(CharacterData.Data.Inv_Items.Item_Weight[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.chara.Equiped_Body_Item_UID)]) * CharacterData.Data.chara.PlayerSkillsMods[4]);
	}
	
	/// <summary>
	/// Runs after each frame's updates but does work only while a GameObject named SkillsUpdates is
	/// found; GameObject.Find searches the scene by name on every call.
	/// </summary>
	public void LateUpdate()
	{

		
		if(GameObject.Find("SkillsUpdates"))
		{
			for(int i = 0; i < PointsAssigned.Count; ++i)
			{
				if(PointsAssigned[i] > 0)
				{
					// Each skill text's parent needs a child named IconItem with an Image, or this
					// throws on every frame the panel is up.
					SkillsTexts[i].transform.parent.FindChild("IconItem").GetComponent<Image>().color = SkillOn;
				}
				else
				{
					SkillsTexts[i].transform.parent.FindChild("IconItem").GetComponent<Image>().color = SkillOff;
				}
			}
			
			// Group k unlocks above level 3 + 4k: level 8 opens groups 0 and 1 and keeps 2 to 4
			// locked. Convert.ToInt32 turns a null level string into 0, which keeps all groups
			// locked.
			if(Convert.ToInt32(CharacterData.Data.chara.Player_Level) > 3)
			{
				SkillGroupLock[0].SetActive(false);
			}
			else
			{
				SkillGroupLock[0].SetActive(true);									
			}
			
			if(Convert.ToInt32(CharacterData.Data.chara.Player_Level) > 7)
			{
				SkillGroupLock[1].SetActive(false);
			}
			else
			{
				SkillGroupLock[1].SetActive(true);									
			}
			
			if(Convert.ToInt32(CharacterData.Data.chara.Player_Level) > 11)
			{
				SkillGroupLock[2].SetActive(false);
			}
			else
			{
				SkillGroupLock[2].SetActive(true);									
			}
			
			if(Convert.ToInt32(CharacterData.Data.chara.Player_Level) > 15)
			{
				SkillGroupLock[3].SetActive(false);
			}
			else
			{
				SkillGroupLock[3].SetActive(true);									
			}
			
			if(Convert.ToInt32(CharacterData.Data.chara.Player_Level) > 19)
			{
				SkillGroupLock[4].SetActive(false);
			}
			else
			{
				SkillGroupLock[4].SetActive(true);									
			}
		}
	}
}
