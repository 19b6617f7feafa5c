/*
 * Keeps the game's named counters in parallel inspector-filled lists, one set for integer stats
 * and one for float stats, and reaches each stat by the index of its code name. Awake registers
 * the shared instance in AllTheStats and pads the value lists. Callers then read through RetName
 * and RetValue and write through ResetStat, SetStat and IncreaseStat. Writes push values out
 * through SocketManagerV2 or ZENRELORSteamStats, chosen by the NewGameStat flag, and compare the
 * new value against comma-separated thresholds to unlock achievements. The three armour play-time
 * counters roll over into matching float hour stats at 0.1 per 360 units. BloomHelperParams is a
 * separate serializable set of bloom settings.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Other scripts reach the component through the static AllTheStats, so only the last instance to
/// run Awake is visible there.
/// </summary>
public class GameStats : MonoBehaviour {
	
	//Stuff for the stat controller
	public static GameStats AllTheStats;
	
	/// <summary>
	/// Index i of StatsCodeNames, StatsNames, AchievementStat, AchievementStatAmmount and
	/// StatsCurValues all describe the same integer stat, so entries must be added and removed in
	/// step across the five lists.
	/// </summary>
	public List<string> StatsCodeNames = new List<string>();
	public List<string> StatsNames = new List<string>();
	public List<bool> AchievementStat = new List<bool>();
	/// <summary>
	/// Each entry holds comma-separated integer thresholds, such as "10,50,100"; reaching the nth
	/// threshold unlocks the achievement named code name + "Ach" + n. Every piece must parse with
	/// int.Parse.
	/// </summary>
	public List<string> AchievementStatAmmount = new List<string>();
	public List<int> StatsCurValues = new List<int>();
	
	/// <summary>
	/// Same five-list layout as the integer stats, used by the float overload of SetStat, and by
	/// RetName and RetValue when a code name is not an integer stat.
	/// </summary>
	public List<string> FloatStatsCodeNames = new List<string>();
	public List<string> FloatStatsNames = new List<string>();
	public List<bool> FloatAchievementStat = new List<bool>();
	public List<string> FloatAchievementStatAmmount = new List<string>();
	public List<float> FloatStatsCurValues = new List<float>();
	
	/// <summary>
	/// Value lists may be left short in the inspector, and padding them with zeros gives every code
	/// name a value slot. Longer value lists are left alone. The name, flag and threshold lists are
	/// not padded, so they must already match their code-name lists.
	/// </summary>
	void Awake(){
		AllTheStats = this;
		if (StatsCurValues.Count < StatsCodeNames.Count){
			for (int i = StatsCurValues.Count; i < StatsCodeNames.Count; i++){
				StatsCurValues.Add(0);	
			}
		}
		
		if (FloatStatsCurValues.Count < FloatStatsCodeNames.Count){
			for (int i = FloatStatsCurValues.Count; i < FloatStatsCodeNames.Count; i++){
				FloatStatsCurValues.Add(0.0f);	
			}
		}
	}
	
	/// <summary>
	/// Integer stats are searched first, so a code name present in both sets returns the integer
	/// stat's display name. An unknown code name gives an empty string.
	/// </summary>
	public string RetName(string Codename){
		string ReturnString = string.Empty;
		if(StatsCodeNames.Contains(Codename)){
			int Stat = StatsCodeNames.IndexOf(Codename);
			ReturnString = StatsNames[Stat];
		}
		else if(FloatStatsCodeNames.Contains(Codename)){
			int Stat = FloatStatsCodeNames.IndexOf(Codename);
			ReturnString = FloatStatsNames[Stat];
		}
		return ReturnString;
	}
	
	/// <summary>
	/// Uses the same lookup order as RetName. Float values are rounded to two decimals before
	/// formatting, so 3.14159 comes back as "3.14". Unknown code names give an empty string.
	/// </summary>
	public string RetValue(string Codename){
		string ReturnString = string.Empty;
		if(StatsCodeNames.Contains(Codename)){
			int Stat = StatsCodeNames.IndexOf(Codename);
			ReturnString = StatsCurValues[Stat].ToString();
		}
		else if(FloatStatsCodeNames.Contains(Codename)){
			int Stat = FloatStatsCodeNames.IndexOf(Codename);
			ReturnString = ((float)Math.Round(FloatStatsCurValues[Stat], 2)) + string.Empty;
		}
		return ReturnString;
	}
	
	/// <summary>
	/// Only integer stats can be reset, and an unknown or float code name is ignored. The zero is
	/// pushed at once, as the string "0" to the socket manager or as an int to the Steam stats.
	/// </summary>
	public void ResetStat(string Stat){
		if(StatsCodeNames.Contains(Stat)){
			int WhichStat = StatsCodeNames.IndexOf(Stat);
			StatsCurValues[WhichStat] = 0;
			
				//if the scoket manager has a new game stat we use it 
				if(SocketManagerV2.ZENRELORSockets.NewGameStat == true){
					SocketManagerV2.ZENRELORSockets.UpdateStat(Stat, "0");
				}
				//se use the old one
				else{
					ZENRELORSteamStats.SteamStats.UpdateStat(Stat, 0);
				}
		}
	}
	
	/// <summary>
	/// Ordinary integer stats are overwritten with SetValue. The three armour play-time stats are
	/// written only while they hold 0, so a second SetStat before the counter is cleared leaves it
	/// untouched. The achievement check runs in either case, even when nothing was written.
	/// </summary>
	public void SetStat(string Stat, int SetValue){
		if(StatsCodeNames.Contains(Stat)){
			int WhichStat = StatsCodeNames.IndexOf(Stat);
			
			
			if(Stat == "PlayWithLightArmourTime"){
				if(StatsCurValues[WhichStat] == 0){
					StatsCurValues[WhichStat] = SetValue;
					if(StatsCurValues[WhichStat] >= 360){
						//Send it to the hours cat
						float HoursToSend = StatsCurValues[WhichStat]/360 * 0.1f;
						StatsCurValues[WhichStat] = StatsCurValues[WhichStat] - StatsCurValues[WhichStat]/360*360;
						// IndexOf gives -1 when the hour stat is not listed in
						// FloatStatsCodeNames, and indexing with -1 throws, so the hour stat must
						// be present.
						int HoursOfPlayTime = FloatStatsCodeNames.IndexOf("PlayWithLightArmourTimeHours");
						FloatStatsCurValues[HoursOfPlayTime] = FloatStatsCurValues[HoursOfPlayTime] + HoursToSend;
						
						//Round it to 2 dec places
						FloatStatsCurValues[HoursOfPlayTime] = (float) System.Math.Round(FloatStatsCurValues[HoursOfPlayTime], 2);
						
						//Update the stats
						if(SocketManagerV2.ZENRELORSockets.NewGameStat == false){
							// The Steam stats receive the float and int values directly, while the
							// socket path receives them as strings.
							ZENRELORSteamStats.SteamStats.UpdateStat("PlayWithLightArmourTimeHours", FloatStatsCurValues[HoursOfPlayTime]);
							ZENRELORSteamStats.SteamStats.UpdateStat("PlayWithLightArmourTime", StatsCurValues[WhichStat]);
						}
						else{
							SocketManagerV2.ZENRELORSockets.UpdateStat("PlayWithLightArmourTimeHours", FloatStatsCurValues[HoursOfPlayTime] + string.Empty);
							SocketManagerV2.ZENRELORSockets.UpdateStat("PlayWithLightArmourTime", StatsCurValues[WhichStat]  + string.Empty);
						}
						
						// The remainder has already been pushed, but locally the counter returns
						// to 0. This also reopens it for the next SetStat, which only writes when
						// the counter is 0.
						StatsCurValues[WhichStat] = 0;
					}
				}
			}
			else if(Stat == "PlayWithMedicArmourTime"){
				// Same rollover as the light-armour branch, but it feeds
				// PlayWithMedicArmourTimeHours; the heavy-armour branch below does the same with
				// its own hour stat.
				if(StatsCurValues[WhichStat] == 0){
					StatsCurValues[WhichStat] = SetValue;
					if(StatsCurValues[WhichStat] >= 360){
						//Send it to the hours cat
						float HoursToSend = StatsCurValues[WhichStat]/360 * 0.1f;
						StatsCurValues[WhichStat] = StatsCurValues[WhichStat] - StatsCurValues[WhichStat]/360*360;
						int HoursOfPlayTime = FloatStatsCodeNames.IndexOf("PlayWithMedicArmourTimeHours");
						FloatStatsCurValues[HoursOfPlayTime] = FloatStatsCurValues[HoursOfPlayTime] + HoursToSend;
						
						//Round it to 2 dec places
						FloatStatsCurValues[HoursOfPlayTime] = (float) System.Math.Round(FloatStatsCurValues[HoursOfPlayTime], 2);
						
						//Update the stats
						if(SocketManagerV2.ZENRELORSockets.NewGameStat == false){
							ZENRELORSteamStats.SteamStats.UpdateStat("PlayWithMedicArmourTimeHours", FloatStatsCurValues[HoursOfPlayTime]);
							ZENRELORSteamStats.SteamStats.UpdateStat("PlayWithMedicArmourTime", StatsCurValues[WhichStat]);
						}
						else{
							SocketManagerV2.ZENRELORSockets.UpdateStat("PlayWithMedicArmourTimeHours", FloatStatsCurValues[HoursOfPlayTime] + string.Empty);
							SocketManagerV2.ZENRELORSockets.UpdateStat("PlayWithMedicArmourTime", StatsCurValues[WhichStat]  + string.Empty);
						}
						
						StatsCurValues[WhichStat] = 0;
					}
				}
			}
			else if(Stat == "PlayWithHeavyArmourTime"){
				if(StatsCurValues[WhichStat] == 0){
					StatsCurValues[WhichStat] = SetValue;
					if(StatsCurValues[WhichStat] >= 360){
						//Send it to the hours cat
						float HoursToSend = StatsCurValues[WhichStat]/360 * 0.1f;
						StatsCurValues[WhichStat] = StatsCurValues[WhichStat] - StatsCurValues[WhichStat]/360*360;
						int HoursOfPlayTime = FloatStatsCodeNames.IndexOf("PlayWithHeavyArmourTimeHours");
						FloatStatsCurValues[HoursOfPlayTime] = FloatStatsCurValues[HoursOfPlayTime] + HoursToSend;
						
						//Round it to 2 dec places
						FloatStatsCurValues[HoursOfPlayTime] = (float) System.Math.Round(FloatStatsCurValues[HoursOfPlayTime], 2);
						
						//Update the stats
						if(SocketManagerV2.ZENRELORSockets.NewGameStat == false){
							ZENRELORSteamStats.SteamStats.UpdateStat("PlayWithHeavyArmourTimeHours", FloatStatsCurValues[HoursOfPlayTime]);
							ZENRELORSteamStats.SteamStats.UpdateStat("PlayWithHeavyArmourTime", StatsCurValues[WhichStat]);
						}
						else{
							SocketManagerV2.ZENRELORSockets.UpdateStat("PlayWithHeavyArmourTimeHours", FloatStatsCurValues[HoursOfPlayTime] + string.Empty);
							SocketManagerV2.ZENRELORSockets.UpdateStat("PlayWithHeavyArmourTime", StatsCurValues[WhichStat]  + string.Empty);
						}
						
						StatsCurValues[WhichStat] = 0;
					}
				}
			}
			else{
				StatsCurValues[WhichStat] = SetValue;
			}
			
			// Every reached threshold unlocks, not only the highest: a value of 60 with
			// "10,50,100" unlocks Ach1 and Ach2. Unlocks happen only when the platform is not
			// Steam; on Steam the thresholds are parsed and compared but nothing is unlocked.
			if(AchievementStat[WhichStat] == true){
				char[] splitter = {','};
				string[] bits = AchievementStatAmmount[WhichStat].Split(splitter);
				for (int d = 0; d < bits.Length; d++){
					if(StatsCurValues[WhichStat] >= int.Parse(bits[d])){
						if(SocketManagerV2.ZENRELORSockets.MyGamePlatform!=SocketManagerV2.GamePlatforms.Steam){
							AchievementList.Achievements.UnlockAchievement(Stat + "Ach" + (d+1));
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// An unknown code name changes no value, but the UI reload at the end still runs.
	/// </summary>
	public void SetStat(string Stat, float SetValue){
		if(FloatStatsCodeNames.Contains(Stat)){
			int WhichStat = FloatStatsCodeNames.IndexOf(Stat);
			
			// Rounds to one decimal: 2.37 becomes 23.7, then 24, then 2.4.
			FloatStatsCurValues[WhichStat] = Mathf.Round((SetValue)* 10);
			FloatStatsCurValues[WhichStat] = FloatStatsCurValues[WhichStat] * 1/10;
			if(FloatAchievementStat[WhichStat] == true){
				char[] splitter = {','};
				string[] bits = FloatAchievementStatAmmount[WhichStat].Split(splitter);
				for (int d = 0; d < bits.Length; d++){
					// Thresholds are read as integers and compared with the rounded float, so 4.9
					// does not reach a threshold of 5.
					if(FloatStatsCurValues[WhichStat] >= int.Parse(bits[d])){
						if(SocketManagerV2.ZENRELORSockets.MyGamePlatform!=SocketManagerV2.GamePlatforms.Steam){
							AchievementList.Achievements.UnlockAchievement(Stat + "Ach" + (d+1));
						}
					}
				}
			}
		}
		// Of the write methods, only this overload asks the UI to reload, and it does so whenever
		// a UI_NEW_CONTROLLER instance exists. SendMessage reaches any component on that object
		// with a ReLoadStats method.
		if(UI_NEW_CONTROLLER.MyUI){
			UI_NEW_CONTROLLER.MyUI.gameObject.SendMessage("ReLoadStats");
		}
	}
	
	/// <summary>
	/// Pushes the three armour counters' current values straight to the Steam stats, whatever
	/// NewGameStat or the platform is.
	/// </summary>
	void FinishedTheGame(){
		//Send the Time Playing the game as a whole to steam (I know it recived it already but its a futher check to make sure I know the game wasnt made modded of in some way. 
		int WhichStat = StatsCodeNames.IndexOf("PlayWithLightArmourTime");
		ZENRELORSteamStats.SteamStats.UpdateStat("PlayWithLightArmourTime", StatsCurValues[WhichStat]);
		
		WhichStat = StatsCodeNames.IndexOf("PlayWithMedicArmourTime");
		ZENRELORSteamStats.SteamStats.UpdateStat("PlayWithMedicArmourTime", StatsCurValues[WhichStat]);
		
		WhichStat = StatsCodeNames.IndexOf("PlayWithHeavyArmourTime");
		ZENRELORSteamStats.SteamStats.UpdateStat("PlayWithHeavyArmourTime", StatsCurValues[WhichStat]);
	}
	
	/// <summary>
	/// Once Steam has sent the stats: every achievement whose threshold a stat already reaches is
	/// unlocked.
	/// </summary>
	public void CheckSteamAchievements(){
		// There is no platform check here, unlike in SetStat and IncreaseStat, so unlocks happen
		// on any platform. The loops run to the code-name counts, so the flag and threshold lists
		// must be at least that long.
		for(int i = 0; i < StatsCodeNames.Count; i++){
			if(AchievementStat[i] == true)
				UnlockReached(StatsCodeNames[i], StatsCurValues[i], AchievementStatAmmount[i]);
		}
		for(int i = 0; i < FloatStatsCodeNames.Count; i++){
			if(FloatAchievementStat[i] == true)
				UnlockReached(FloatStatsCodeNames[i], FloatStatsCurValues[i], FloatAchievementStatAmmount[i]);
		}
	}
	
	/// <summary>
	/// Integer values arrive widened to float. With "5,20" and a value of 12, only Stat + "Ach1" is
	/// unlocked.
	/// </summary>
	void UnlockReached(string Stat, float Value, string Ammounts){
		char[] splitter = {','};
		string[] bits = Ammounts.Split(splitter);
		for (int d = 0; d < bits.Length; d++){
			if(Value >= int.Parse(bits[d]))
				AchievementList.Achievements.UnlockAchievement(Stat + "Ach" + (d+1));
		}
	}
	
	/// <summary>
	/// Adds IncreaseValue, where a negative value subtracts, and then runs the per-stat side
	/// effects, the platform push and the achievement check. Everything sits inside the try, so an
	/// exception partway through, such as an unparsable threshold or a missing hour stat, is only
	/// logged, and changes made before it stay.
	/// </summary>
	public void IncreaseStat(string Stat, int IncreaseValue){
		try{
			if(StatsCodeNames.Contains(Stat)){
				
				int WhichStat = StatsCodeNames.IndexOf(Stat);
				
				StatsCurValues[WhichStat] = StatsCurValues[WhichStat] + IncreaseValue;
				
				// The secondary event grows by 1 per call, whatever IncreaseValue is.
				if(Stat == "Criticals" && EventsController.Events.MySecondaryEvent == EventsController.SecondaryEvents.Criticals){
					EventsController.Events.AddToSecondaryEvent(1);	
				}
				if(Stat == "NumOfCrafts" && UI_NEW_CONTROLLER.MyUI){
					// One crafter level per 15 crafts: 32 crafts gives level 3.
					int CrafterLvl = (StatsCurValues[WhichStat]/15) + 1;
					UI_NEW_CONTROLLER.MyUI.CraftWindow.GetComponent<CraftManager>().CrafterLvl.text = CrafterLvl.ToString();
					// The fill shows progress within the current 15-craft level: for 32 crafts,
					// (32 - 30)/15 ≈ 0.13. The index lookup here gives the same value as
					// WhichStat.
					UI_NEW_CONTROLLER.MyUI.CraftWindow.GetComponent<CraftManager>().CrafterExp.fillAmount =  (float)(StatsCurValues[StatsCodeNames.IndexOf("NumOfCrafts")] - ((CrafterLvl-1)*15))*1/15;
				}
				
				// On Steam, every stat except the armour counters is pushed on each increase.
				if(SocketManagerV2.ZENRELORSockets.MyGamePlatform == SocketManagerV2.GamePlatforms.Steam){
					//steam stats
					if(Stat == "PlayWithLightArmourTime"){
						// The rollover fires only when the count lands exactly on 360; a step from
						// 355 by 10 reaches 365 and does not roll over.
						if(StatsCurValues[WhichStat] == 360){
							//Send it to the hours cat
							StatsCurValues[WhichStat] = 0;
							
							// A rollover adds exactly 0.1 hours, and the total is then rounded to
							// two decimals before it is pushed.
							float HoursToSend = 0.1f;
							int HoursOfPlayTime = FloatStatsCodeNames.IndexOf("PlayWithLightArmourTimeHours");
							FloatStatsCurValues[HoursOfPlayTime] = FloatStatsCurValues[HoursOfPlayTime] + HoursToSend;
							
							//Round it to 2 dec places
							FloatStatsCurValues[HoursOfPlayTime] = (float) System.Math.Round(FloatStatsCurValues[HoursOfPlayTime], 2);
							
							//Update the stats
							if(SocketManagerV2.ZENRELORSockets.NewGameStat == false){
								ZENRELORSteamStats.SteamStats.UpdateStat("PlayWithLightArmourTimeHours", FloatStatsCurValues[HoursOfPlayTime]);
							}
							else{
								SocketManagerV2.ZENRELORSockets.UpdateStat("PlayWithLightArmourTimeHours", FloatStatsCurValues[HoursOfPlayTime] + string.Empty);
							}
						}
					}
					else if(Stat == "PlayWithMedicArmourTime"){
						if(StatsCurValues[WhichStat] == 360){
							//Send it to the hours cat
							StatsCurValues[WhichStat] = 0;
							
							
							float HoursToSend = 0.1f;
							
							int HoursOfPlayTime = FloatStatsCodeNames.IndexOf("PlayWithMedicArmourTimeHours");
							FloatStatsCurValues[HoursOfPlayTime] = FloatStatsCurValues[HoursOfPlayTime] + HoursToSend;
							
							//Round it to 2 dec places
							FloatStatsCurValues[HoursOfPlayTime] = (float) System.Math.Round(FloatStatsCurValues[HoursOfPlayTime], 2);
							
							//Update the stats
							if(SocketManagerV2.ZENRELORSockets.NewGameStat == false){
								ZENRELORSteamStats.SteamStats.UpdateStat("PlayWithMedicArmourTimeHours", FloatStatsCurValues[HoursOfPlayTime]);
							}
							else{
								SocketManagerV2.ZENRELORSockets.UpdateStat("PlayWithMedicArmourTimeHours", FloatStatsCurValues[HoursOfPlayTime] + string.Empty);
							}
						}
					}
					else if(Stat == "PlayWithHeavyArmourTime"){
						if(StatsCurValues[WhichStat] == 360){
							//Send it to the hours cat
							StatsCurValues[WhichStat] = 0;
							
							
							float HoursToSend = 0.1f;
							
							int HoursOfPlayTime = FloatStatsCodeNames.IndexOf("PlayWithHeavyArmourTimeHours");
							FloatStatsCurValues[HoursOfPlayTime] = FloatStatsCurValues[HoursOfPlayTime] + HoursToSend;
							
							//Round it to 2 dec places
							FloatStatsCurValues[HoursOfPlayTime] = (float) System.Math.Round(FloatStatsCurValues[HoursOfPlayTime], 2);
							
							//Update the stats
							if(SocketManagerV2.ZENRELORSockets.NewGameStat == false){
								ZENRELORSteamStats.SteamStats.UpdateStat("PlayWithHeavyArmourTimeHours", FloatStatsCurValues[HoursOfPlayTime]);
							}
							else{
								SocketManagerV2.ZENRELORSockets.UpdateStat("PlayWithHeavyArmourTimeHours", FloatStatsCurValues[HoursOfPlayTime] + string.Empty);
							}
						}
					}
					// The armour counters themselves are not pushed from here; only their hour
					// stats are, on rollover. Other stats go to Steam, and when NewGameStat is
					// true they also go to the socket manager.
					if(Stat == "PlayWithLightArmourTime" || Stat == "PlayWithMedicArmourTime" || Stat == "PlayWithHeavyArmourTime"){
					}
					else if(SocketManagerV2.ZENRELORSockets.NewGameStat == false){
						ZENRELORSteamStats.SteamStats.UpdateStat(Stat, StatsCurValues[WhichStat]);
					}
					else{
						SocketManagerV2.ZENRELORSockets.UpdateStat(Stat, StatsCurValues[WhichStat] + string.Empty);
						ZENRELORSteamStats.SteamStats.UpdateStat(Stat, StatsCurValues[WhichStat]);
					}
				}
				else{
					//a proper sweted to save my effours
					if(Stat == "PlayWithLightArmourTime"){
						// Off Steam, the rollover uses >= and float division, so the whole count
						// moves across: 400 gives 400/360 × 0.1 ≈ 0.111 hours, and the counter
						// returns to 0. The hour total is neither rounded nor pushed here.
						if(StatsCurValues[WhichStat] >= 360){
							//convert the play seconds to play hours
							float HoursToSend = (float)StatsCurValues[WhichStat]/360 * 0.1f;
							
							//Send it to the hours cat
							StatsCurValues[WhichStat] = 0;
							
							//send hoursToSend to the playwithlight hours state.
							int HoursOfPlayTime = FloatStatsCodeNames.IndexOf("PlayWithLightArmourTimeHours");
							FloatStatsCurValues[HoursOfPlayTime] = FloatStatsCurValues[HoursOfPlayTime] + HoursToSend;
						}
					}
					else if(Stat == "PlayWithMedicArmourTime"){
						if(StatsCurValues[WhichStat] >= 360){
							//convert the play seconds to play hours
							float HoursToSend = (float)StatsCurValues[WhichStat]/360 * 0.1f;
							
							//Send it to the hours cat
							StatsCurValues[WhichStat] = 0;
							
							//send hoursToSend to the playwithmedic hours state.
							int HoursOfPlayTime = FloatStatsCodeNames.IndexOf("PlayWithMedicArmourTimeHours");
							FloatStatsCurValues[HoursOfPlayTime] = FloatStatsCurValues[HoursOfPlayTime] + HoursToSend;
						}
					}
					else if(Stat == "PlayWithHeavyArmourTime"){
						if(StatsCurValues[WhichStat] >= 360){
							//convert the play seconds to play hours
							float HoursToSend = (float)StatsCurValues[WhichStat]/360 * 0.1f;
							
							//Send it to the hours cat
							StatsCurValues[WhichStat] = 0;
							
							//send hoursToSend to the playwithheavy hours state.
							int HoursOfPlayTime = FloatStatsCodeNames.IndexOf("PlayWithHeavyArmourTimeHours");
							FloatStatsCurValues[HoursOfPlayTime] = FloatStatsCurValues[HoursOfPlayTime] + HoursToSend;
						
						}
					}
					// Off Steam, stats other than the armour counters are pushed only through the
					// socket manager, and only when NewGameStat is true.
					if(Stat == "PlayWithLightArmourTime" || Stat == "PlayWithMedicArmourTime" || Stat == "PlayWithHeavyArmourTime"){
					}
					else if(SocketManagerV2.ZENRELORSockets.NewGameStat == false){
					}
					else{
						SocketManagerV2.ZENRELORSockets.UpdateStat(Stat, StatsCurValues[WhichStat] + string.Empty);
					}
				}
				
				
				// Same threshold check as in SetStat, and again no unlocks happen on Steam.
				if(AchievementStat[WhichStat] == true){
					char[] splitter = {','};
					string[] bits = AchievementStatAmmount[WhichStat].Split(splitter);
					for (int d = 0; d < bits.Length; d++){
						if(StatsCurValues[WhichStat] >= int.Parse(bits[d])){
							if(SocketManagerV2.ZENRELORSockets.MyGamePlatform!=SocketManagerV2.GamePlatforms.Steam){
								AchievementList.Achievements.UnlockAchievement(Stat + "Ach" + (d+1));
							}
						}
					}
				}
			}
		}
		catch(Exception ex){
			// The exception is logged and swallowed, so callers never see that an increase failed
			// partway.
			Debug.Log(ex.ToString());	
		}
	}
}
namespace BloomProNS {
	/// <summary>
	/// Marked serializable so Unity can show and save it as a nested field in the inspector. The
	/// Range attributes below bound only the inspector sliders, not values set from code.
	/// </summary>
	[System.Serializable]
	public class BloomHelperParams {
		public EffectsQuality Quality;
	// The blur threshold value		
		[Range(0.0f,0.99f)]
		public float BloomThreshold = 0.8f;
	// The bloom intensity parameter.
		[Range(0.0f,3.0f)]
		public float BloomIntensity = 1.5f;
	// The blur scale parameter
		[Range(0.01f,3f)]
		public float BloomSoftness = 0.5f;

	}
	
}
