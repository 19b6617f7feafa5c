/*
 * Builds request messages for a Socket.IO server, sends them one at a time, and reads the login
 * reply into the shared CharacterData record. Every request method builds a JSONObject array whose
 * first element is the command name, usually followed by the player's name and password and then
 * its arguments, and passes it to AddJsonToSend. AddJsonToSend appends to the AllJsons queue and
 * schedules SendJsons, which emits only the head of the queue as a "request" event and sets
 * WaitingForAnswer; while that flag is set it polls again every 0.01 seconds. Resend clears the
 * flag after ten seconds and drops the head after the third attempt. OnReadLogin fills the player
 * record from the reply, or opens the registration form. The file also holds local dice rolls for
 * crafting rank, weapon abilities and purify rewards.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using SocketIO;
using SimpleJSON;
using Steamworks;

public partial class SocketManagerV2 : MonoBehaviour
{
	//JsonFunctions

	public void OnReadLogin(SocketIOEvent e)
	{
		// Handles the login reply. The whole body is inside a try, so a short message, a missing
		// field that makes int.Parse throw, or a bad index ends in the catch below. The catch
		// stops the loading screen and logs a warning, so the screen does not stay on loading.
		try 
		{
			// myJson is reset before anything else. The maintenance and already-logged-in branches
			// return before the parse, so they leave an empty node and not the previous reply's
			// data.
			myJson = new JSONNode();//reseting json data

			if (Application.isEditor && EditorDebug)
			{
				Debug.Log(e.data.ToString());
			}
			

			// The first list entry is a JSON string, so its ToString includes the surrounding
			// quotes, and Substring(1, Length - 2) removes them. For example, a 16-character
			// quoted text becomes its 14 inner characters. Text shorter than two characters makes
			// Substring throw, which ends in the catch.
			if(e.data.list[0].ToString().Substring(1,e.data.list[0].ToString().Length-2) == "Error: Server is possibly down for maintenance.")
			{
				if(Loading.LoadingScreen)
				{
					Loading.LoadingScreen.PutCertainLoadingText("The server is in maintenance mode", Color.red);
				}
				
				return;
			}

			// Only the 35 characters after the opening quote are compared, so the account name
			// that follows the prefix can be anything.
			if(e.data.list[0].ToString().Length >= 35 && e.data.list[0].ToString().Substring(1,35) == "Error: You are already logged in as")
			{
				Loading.LoadingScreen.StopLoading();

				// If the inventory already holds items, the player's data is treated as loaded and
				// nothing else is requested. Base values are requested only when both the
				// inventory and LootV2's drop list are empty.
				if(CharacterData.Data.Inv_Items.Item_Unigue_ID.Count != 0)
				{
					return;
				}
				
				if(LootV2.TheLootSystem.DropItemId.Count == 0)
				{
					RefreshBaseValues();
				}
				
				return;
			}

			// The inner text is parsed once. Every field below is read by name through .Value,
			// which is a string, so numbers must go through int.Parse.
			myJson = JSON.Parse(e.data.list[0].ToString().Substring(1,e.data.list[0].ToString().Length-2));//gets the data json

			// An unknown account opens the registration form with RegisterButton disabled. On
			// Steam, the nickname field is prefilled with the Steam persona name; other platforms
			// leave it as it is.
			if(e.data.list[0].ToString().Substring(1,e.data.list[0].ToString().Length-2) == "No such player")
			{
				if(MyGamePlatform == GamePlatforms.Steam)
				{
					TestNickNameInput.text = SteamFriends.GetPersonaName();
				}
				else
				{

				}
				
				RegisterButton.interactable = false;

				RegisterForm.SetActive(true);
			}
			else
			{
				

				// An email field whose text is the word "null" is treated like an unknown player.
				// The else branch opens the same registration form as the "No such player" case.
				if(myJson["email"].Value != "null")
				{
					// Before the first full login, inGame is false, so the main UI gets "Start"
					// through SendMessage and starts again with the new data. Once inGame is true,
					// later logins only stop the loading screen.
					if(!inGame)
					{
						if(UI_NEW_CONTROLLER.MyUI)
						{
							if(Loading.LoadingScreen)
							{
								Loading.LoadingScreen.StopLoading();
							}
							UI_NEW_CONTROLLER.MyUI.SendMessage("Start");
						}
					}
					else if(Loading.LoadingScreen)
					{
						Loading.LoadingScreen.StopLoading();
					}

					//OS values

					int OS = 0;
					
					// OS codes are 0 for Windows and the Windows editor, 1 for macOS and its
					// editor, 2 for the Linux player, and 3 for both Xbox One and iPhone. Any
					// other platform keeps 0.
					if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
					{
						OS = 0;
					}
					else if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
					{
						OS = 1;
					}
					else if (Application.platform == RuntimePlatform.LinuxPlayer)
					{
						OS = 2;
					}
					else if (Application.platform == RuntimePlatform.XboxOne)
					{
						OS = 3;
					}
					else if (Application.platform== RuntimePlatform.IPhonePlayer)
					{
						OS = 3;
					}


					// String fields are copied as received. If a numeric field is empty or not a
					// number, int.Parse throws; the catch then runs with the record only partly
					// filled, up to the failing field.
					CharacterData.Data.chara.Player_Name = myJson["username"].Value;
					CharacterData.Data.chara.Player_Password = myJson["password"].Value;
					CharacterData.Data.chara.Player_Email = myJson["email"].Value;
					CharacterData.Data.chara.Player_NickName = myJson["nickname"].Value;
					CharacterData.Data.chara.Player_Rank_Points = int.Parse(myJson["user_seasonpts"].Value);
					CharacterData.Data.chara.Player_Rank_PointsTotal = int.Parse(myJson["user_totalspts"].Value);
					CharacterData.Data.chara.Player_Rank = int.Parse(myJson["user_seasonthesis"].Value);
					CharacterData.Data.chara.Player_World_Rank = int.Parse(myJson["user_alltimethesis"].Value);
					CharacterData.Data.chara.Player_XP = myJson["user_experience"].Value;

					
					// An empty stored OS leaves the server value alone. Otherwise ChangeOs is
					// called only when the stored code differs from this machine. For example, a
					// stored "0" on macOS (OS 1) calls ChangeOs("1").
					if(myJson["user_os"].Value == string.Empty)
					{
						//do not update
					}
					else if(myJson["user_os"].Value != OS.ToString())
					{
						ChangeOs(OS.ToString());
					}
					
					
					// The level is capped at 40. A reply of "57" stores "40", while "12" is stored
					// as the received text. A non-numeric level throws here before any materials
					// are read.
					if(int.Parse(myJson["user_level"].Value) < 40)
					{
						CharacterData.Data.chara.Player_Level = myJson["user_level"].Value;
					}
					else
					{
						CharacterData.Data.chara.Player_Level = "40";
					}
					
					CharacterData.Data.chara.Crystals = int.Parse(myJson["pure_crystals"].Value);
					
					// The loop starts at index 1, so MaterialNames[0] is never read from the
					// reply. Each other material's amount comes from the field named by its
					// lowercased name, which requires MaterialAmmount to be at least as long as
					// MaterialNames.
					for (int i = 1; i < CharacterData.Data.MaterialNames.Count; i++)
					{
						CharacterData.Data.MaterialAmmount[i] = int.Parse(myJson[CharacterData.Data.MaterialNames[i].ToLower()].Value);
					}
					
					// DeletePlayer is used up once here. It is cleared before ResetPlayer, and the
					// return skips the guild fields, the base-value request, the "Got Login Infos"
					// text and setting inGame.
					if(DeletePlayer)
					{
						DeletePlayer = false;
						ResetPlayer();
						return;
					}
					else {
						// A guild_name of "null" means no guild. The name and icon are cleared and
						// GuildSeason is hidden, but role, points, crystals and max members keep
						// their earlier values.
						if(myJson["guild_name"].Value == "null")
						{
							CharacterData.Data.chara.GuildName = string.Empty;
							CharacterData.Data.chara.GuildIcon = string.Empty;
							if(UI_NEW_CONTROLLER.MyUI)
							{
								UI_NEW_CONTROLLER.MyUI.GuildSeason.SetActive(false);
							}
						}
						else
						{
							if(UI_NEW_CONTROLLER.MyUI)
							{
								UI_NEW_CONTROLLER.MyUI.GuildSeason.SetActive(true);
							}
							CharacterData.Data.chara.GuildIcon = myJson["guild_icon"].Value;
							CharacterData.Data.chara.GuildRole = myJson["user_guildrole"].Value;
							CharacterData.Data.chara.GuildPoints = myJson["guild_points"].Value;
							CharacterData.Data.chara.GuildName = myJson["guild_name"].Value;
							CharacterData.Data.chara.GuildCrystals = int.Parse(myJson["guild_crystals"].Value);
							CharacterData.Data.chara.GuildMaxMembers = int.Parse(myJson["guild_mmembers"].Value);
						}

						// When items are already loaded, this path stops loading and returns
						// before inGame is set and before the "Got Login Infos" text is shown.
						if(CharacterData.Data.Inv_Items.Item_Unigue_ID.Count != 0)
						{
							if(Loading.LoadingScreen)
							{
								Loading.LoadingScreen.StopLoading();
							}
						
							return;
						}
						
						// No items yet: the first login, or a reconnect, whose restart emptied the player's data.
						RefreshBaseValues();
					}

					
					// Reached only after RefreshBaseValues has been queued, so this text marks
					// that the login data was read and base values are on the way.
					if(Loading.LoadingScreen)
					{
						Loading.LoadingScreen.PutCertainLoadingText("Got Login Infos",Color.white);
					}

					inGame = true;
				}
				else
				{
					if(MyGamePlatform == GamePlatforms.Steam)
					{
						TestNickNameInput.text = SteamFriends.GetPersonaName();
					}
					else
					{
						
					}
					
					RegisterButton.interactable = false;
					
					RegisterForm.SetActive(true);
				}
			}
		}
		catch(Exception ex) 
		{
			// The loading screen is stopped on any failure, so a bad reply does not leave the user
			// stuck on loading.
			if(Loading.LoadingScreen)
			{
				Loading.LoadingScreen.StopLoading();
			}

			Debug.LogWarning(ex.ToString());
		}
	}

	/// <summary>
	/// Queues an "UpdatePlayerStats" request with the stat name and new value as text. Like every
	/// request here, it goes out only after every request queued before it.
	/// </summary>
	public void UpdateStat(string statname, string newvalue)
	{
		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);
		
		obj.Add ("UpdatePlayerStats");
		obj.Add(CharacterData.Data.chara.Player_Name);
		obj.Add(CharacterData.Data.chara.Player_Password);
		obj.Add(statname);
		obj.Add(newvalue);
		
		AddJsonToSend(obj);
	}
	
	/// <summary>
	/// Queues "GetPlayerStats" with only the credentials.
	/// </summary>
	private void GetStats()
	{
		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);
		
		obj.Add ("GetPlayerStats");
		obj.Add(CharacterData.Data.chara.Player_Name);
		obj.Add(CharacterData.Data.chara.Player_Password);
		
		AddJsonToSend(obj);
	}
	
	/// <summary>
	/// The page number in LastSeasonPageChecked is sent as text, so the page must be set before
	/// this is called.
	/// </summary>
	public void RequestCurrentSeasonLeaderBoard()
	{
		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);
		
		obj.Add ("GetCurrentSeasonLeaderboards");
		obj.Add(LastSeasonPageChecked.ToString());
		
		AddJsonToSend(obj);
	}
	
	public void RequestCurrentSeason()
	{
		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);
		
		obj.Add ("GetCurrentSeason");
		
		AddJsonToSend(obj);
	}
	
	/// <summary>
	/// LastGlobalSeasonPageChecked is added directly, without the ToString used by the
	/// current-season request.
	/// </summary>
	public void RequestAllSeasons()
	{
		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);
		
		obj.Add ("GetTotalSeasonLeaderboards");

		obj.Add(LastGlobalSeasonPageChecked);

		AddJsonToSend(obj);
	}
	
	/// <summary>
	/// Positions matter: the server reads the arguments in this fixed order, so reordering the Add
	/// calls changes what each value means. The defaults together describe one complete item, and
	/// the player's current level is always appended last.
	/// </summary>
	public void InsertItems(string icon_name = "offhand_flamethrower", string item_name = "Minigun Turret", string item_type = "OffHandItem", 
	                        string rarity = "Common", string item_level = "1", string item_basedef = "0", string item_baseattk = "99", string item_basefrate = "0", 
	                        string item_baseecost = "0", string item_totalslots = "0", string item_slot1 = "--", string item_slot2 = "--", string item_slot3 = "--",
	                        string item_slot4 = "--", string item_xtrastats = "0", string item_xtrastat1 = "--", string item_xtrastat2 = "--", string item_xtrastat3 = "--",
	                        string item_xtrastat4 = "--", string item_baseid = "305-60")
	{
		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);
		
		obj.Add ("CreateItem");
		obj.Add(CharacterData.Data.chara.Player_Name);
		obj.Add(CharacterData.Data.chara.Player_Password);
		obj.Add (icon_name);
		obj.Add (item_name);
		obj.Add (item_type);
		obj.Add (rarity);
		obj.Add (item_level);
		obj.Add (item_basedef);
		obj.Add (item_baseattk);
		obj.Add (item_basefrate);
		obj.Add (item_baseecost);
		obj.Add (item_totalslots);
		obj.Add (item_slot1);
		obj.Add (item_slot2);
		obj.Add (item_slot3);
		obj.Add (item_slot4);
		obj.Add (item_xtrastats);
		obj.Add (item_xtrastat1);
		obj.Add (item_xtrastat2);
		obj.Add (item_xtrastat3);
		obj.Add (item_xtrastat4);
		obj.Add (item_baseid);
		obj.Add (CharacterData.Data.chara.Player_Level);
		
		AddJsonToSend(obj);
	}
	
	/// <summary>
	/// Rarity is sent as its integer text, for example 3 becomes "3".
	/// </summary>
	public void PickUpItem(string ItemName, int Rarity)
	{
		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);
		
		obj.Add ("PickItem");
		obj.Add(CharacterData.Data.chara.Player_Name);
		obj.Add(CharacterData.Data.chara.Player_Password);
		obj.Add (ItemName);
		obj.Add (Rarity.ToString());
		
		AddJsonToSend(obj);
	}




	/// <summary>
	/// Sends the same "PickItem" message as PickUpItem. Setting RewardPickUp before queuing is the
	/// only thing that sets this call apart.
	/// </summary>
	public void PickUpItemReward(string ItemName, int Rarity)
	{
		RewardPickUp = true;

		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);

		obj.Add ("PickItem");
		obj.Add(CharacterData.Data.chara.Player_Name);
		obj.Add(CharacterData.Data.chara.Player_Password);
		obj.Add (ItemName);
		obj.Add (Rarity.ToString());

		AddJsonToSend(obj);
	}

	/// <summary>
	/// Same message again. Here SecRewardPickUp is the flag set before queuing, separate from
	/// RewardPickUp.
	/// </summary>
	public void PickUpItemRewardSec(string ItemName, int Rarity)
	{
		SecRewardPickUp = true;

		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);

		obj.Add ("PickItem");
		obj.Add(CharacterData.Data.chara.Player_Name);
		obj.Add(CharacterData.Data.chara.Player_Password);
		obj.Add (ItemName);
		obj.Add (Rarity.ToString());

		AddJsonToSend(obj);
	}

	/// <summary>
	/// Rolls the craft rank on the client and queues "CraftItem" with that rank. isMultipleCrafting
	/// is set first so it holds the caller's choice when the request is queued.
	/// </summary>
	public void CraftItem(string ItemName, bool multiple = false)
	{
		isMultipleCrafting = multiple;

		// The crafter level is NumOfCrafts / 15 + 1 using integer division, capped at 40. For
		// example, 47 crafts gives 47 / 15 = 3, so level 4.
		int CrafterLvl = (GameStats.AllTheStats.StatsCurValues[GameStats.AllTheStats.StatsCodeNames.IndexOf("NumOfCrafts")]/15) + 1;

		if(CrafterLvl > 40)
		{
			CrafterLvl = 40;
		}

		if(UI_NEW_CONTROLLER.MyUI)
		{
			UI_NEW_CONTROLLER.MyUI.CraftWindow.GetComponent<CraftManager>().CrafterLvl.text = CrafterLvl.ToString();
			// The progress bar shows the crafts made inside the current level out of 15. For 47
			// crafts at level 4, that is (47 - 45) / 15, about 0.13.
			UI_NEW_CONTROLLER.MyUI.CraftWindow.GetComponent<CraftManager>().CrafterExp.fillAmount = (float)(GameStats.AllTheStats.StatsCurValues[GameStats.AllTheStats.StatsCodeNames.IndexOf("NumOfCrafts")] - ((CrafterLvl-1) *15))/15f;
		}

		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);
		
		int rnd = UnityEngine.Random.Range(0,100);
		int rank;


		// rnd is 0 to 99. Each threshold is its base (100, 90 or 60) minus CrafterLvl × 0.1 plus
		// CriticalChance / 20, truncated to an int. At level 4 with CriticalChance 0, the
		// thresholds are 99, 89 and 59: rnd 99 gives rank 4, 89–98 gives rank 3, 59–88 gives rank
		// 2, and below 59 gives rank 1.
		if(rnd >= (int)(100 - (CrafterLvl * 0.1f) + CharacterData.Data.chara.CriticalChance/20f))
		{
			rank = 4;
		}
		else if(rnd >= (int)(90 - (CrafterLvl * 0.1f) + CharacterData.Data.chara.CriticalChance/20f))
		{	
			rank = 3;
		}
		else if(rnd >= (int)(60 - (CrafterLvl * 0.1f) + CharacterData.Data.chara.CriticalChance/20f))
		{
			rank = 2;
		}
		else
		{
			rank = 1;
		}

		// CraftName gets one entry per queued request, in the same order the requests are queued.
		CraftName.Add(ItemName);

		obj.Add ("CraftItem");
		obj.Add(CharacterData.Data.chara.Player_Name);
		obj.Add(CharacterData.Data.chara.Player_Password);
		obj.Add(ItemName);
		obj.Add(rank.ToString());
		
		AddJsonToSend(obj);
	}
	
	private void RefreshAvailableItemList()
	{
		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);
		
		obj.Add ("GetDroppableItemList");
		
		AddJsonToSend(obj);
	}
	
	/// <summary>
	/// Queues "GetBaseValues". It carries no credentials, and OnReadLogin calls it only when no
	/// items are loaded yet.
	/// </summary>
	private void RefreshBaseValues()
	{
		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);
		
		obj.Add ("GetBaseValues");
		
		AddJsonToSend(obj);
	}
	
	private void RefreshProfiles()
	{
		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);
		
		obj.Add ("RefreshProfiles");
		obj.Add(CharacterData.Data.chara.Player_Name);
		obj.Add(CharacterData.Data.chara.Player_Password);
		
		AddJsonToSend(obj);
	}
	
	/// <summary>
	/// Sends the same "GetSkillTree" request as ReturnSkills. FirstTimeReadingSkills is set to true
	/// here and to false there, and that flag is the only difference between the two calls.
	/// </summary>
	private void ReturnSkillsFirstTime()
	{
		FirstTimeReadingSkills = true;

		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);
		
		obj.Add ("GetSkillTree");
		obj.Add(CharacterData.Data.chara.Player_Name);
		obj.Add(CharacterData.Data.chara.Player_Password);
		
		AddJsonToSend(obj);
	}

	private void ReturnSkills()
	{
		Debug.Log("GetSkillTime");

		FirstTimeReadingSkills = false;
		
		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);
		
		obj.Add ("GetSkillTree");
		obj.Add(CharacterData.Data.chara.Player_Name);
		obj.Add(CharacterData.Data.chara.Player_Password);
		
		AddJsonToSend(obj);
	}
	
	/// <summary>
	/// This is a coroutine, so it must be run with StartCoroutine. It waits delay seconds of scaled
	/// game time and then queues the skill point.
	/// </summary>
	public IEnumerator AddSkillPointWithDelay(float delay, string skillName)
	{
		yield return new WaitForSeconds(delay);

		AddSkillPoint(skillName);
	}

	private void AddSkillPoint(string skillName)
	{
		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);
		
		obj.Add ("AddSkill");
		obj.Add(CharacterData.Data.chara.Player_Name);
		obj.Add(CharacterData.Data.chara.Player_Password);
		obj.Add(skillName);
		// SkillAdds records each skill name in the order its request was queued.
		SkillAdds.Add(skillName);
		
		AddJsonToSend(obj);
	}
	
	private void ResetSkills()
	{
		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);
		
		obj.Add ("ResetSkillTree");
		obj.Add(CharacterData.Data.chara.Player_Name);
		obj.Add(CharacterData.Data.chara.Player_Password);
		
		AddJsonToSend(obj);
	}
	
	private void ReturnMaps()
	{
		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);
		
		obj.Add ("GetMaps");
		
		AddJsonToSend(obj);
	}
	
	/// <summary>
	/// Queues "ImproveMap" for the named area with the player's credentials.
	/// </summary>
	private void UpdateArea(string AreaName)
	{
		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);
		
		obj.Add ("ImproveMap");
		obj.Add(CharacterData.Data.chara.Player_Name);
		obj.Add(CharacterData.Data.chara.Player_Password);
		obj.Add (AreaName);
		
		AddJsonToSend(obj);
	}

	/// <summary>
	/// The crystal amount is passed through as text, exactly as the caller supplies it.
	/// </summary>
	public void GiveCrystalsToGuild(string Crystals)
	{
		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);
		
		obj.Add ("GiveGuildCrystals");
		obj.Add(CharacterData.Data.chara.Player_Name);
		obj.Add(CharacterData.Data.chara.Player_Password);
		obj.Add (Crystals);
		
		AddJsonToSend(obj);
	}
	
	private void RefreshPlayer()
	{
		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);
		
		obj.Add ("RefreshPlayer");
		obj.Add(CharacterData.Data.chara.Player_Name);
		obj.Add(CharacterData.Data.chara.Player_Password);
		
		AddJsonToSend(obj);
	}

	//friends

	private void SendFriendReq(string  newFriend)
	{
		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);
		
		obj.Add ("SendFriendRequest");
		obj.Add(CharacterData.Data.chara.Player_Name);
		obj.Add(CharacterData.Data.chara.Player_Password);
		obj.Add(newFriend);
		
		AddJsonToSend(obj);
	}

	private void RemoveFriend(string  removeFriend)
	{
		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);

		obj.Add ("RemoveFriend");
		obj.Add(CharacterData.Data.chara.Player_Name);
		obj.Add(CharacterData.Data.chara.Player_Password);
		obj.Add(removeFriend);

		AddJsonToSend(obj);
	}

	private void AcceptFriendReq(string  acceptFriend)
	{
		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);
		
		obj.Add ("AcceptFriendRequest");
		obj.Add(CharacterData.Data.chara.Player_Name);
		obj.Add(CharacterData.Data.chara.Player_Password);
		obj.Add(acceptFriend);
		
		AddJsonToSend(obj);
	}

	private void RejFriendReq(string  rejFriend)
	{
		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);
		
		obj.Add ("RejectFriendRequest");
		obj.Add(CharacterData.Data.chara.Player_Name);
		obj.Add(CharacterData.Data.chara.Player_Password);
		obj.Add(rejFriend);
		
		AddJsonToSend(obj);
	}

	private void GetFriendList()
	{
		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);
		
		obj.Add ("GetFriendList");
		obj.Add(CharacterData.Data.chara.Player_Name);
		obj.Add(CharacterData.Data.chara.Player_Password);
		
		AddJsonToSend(obj);
	}

	/// <summary>
	/// Ignores the event's data. It queues the pending-request list before the friend list, so the
	/// two go out in that order.
	/// </summary>
	private void GetPendingFriendListRet(SocketIOEvent e)
	{
		GetPendingFriendList();
		GetFriendList();
	}

	private void GetPendingFriendList()
	{
		JSONObject obj = new JSONObject (JSONObject.Type.ARRAY);
		
		obj.Add ("GetPendingFriendRequests");
		obj.Add(CharacterData.Data.chara.Player_Name);
		obj.Add(CharacterData.Data.chara.Player_Password);
		
		AddJsonToSend(obj);
	}



	/// <summary>
	/// Emits only the head of AllJsons and does not remove it; Resend removes it after three
	/// timeouts. While WaitingForAnswer is set, it polls again every 0.01 seconds. When the queue
	/// is empty, polling stops.
	/// </summary>
	private void SendJsons()
	{
		if(AllJsons.Count > 0)
		{
			if(!WaitingForAnswer)
			{
				WaitingForAnswer = true;
				socket.Emit("request",AllJsons[0]);
			}
			else {
				Invoke("SendJsons",0.01f);
			}
		}
	}

	/// <summary>
	/// In the editor with EditorDebug on, the command name is logged. A send is scheduled only when
	/// this item is the only entry; otherwise it waits behind the items queued before it.
	/// </summary>
	private void AddJsonToSend(JSONObject Json)
	{
		if (Application.isEditor && EditorDebug)
		{
			Debug.Log(Json[0].ToString());
		}
			
		AllJsons.Add(Json);

		if(AllJsons.Count == 1)
		{
			Invoke("SendJsons",0.01f);
		}
	}

	/// <summary>
	/// Shows a red "No Steam Connection" message when a loading screen exists, and does nothing
	/// otherwise.
	/// </summary>
	private void NoSteamConectionError()
	{
		if(Loading.LoadingScreen)
		{
			Loading.LoadingScreen.PutCertainText("No Steam Connection", Color.red);
		}
	}

	/// <summary>
	/// Runs ten seconds after it starts, counts one try and clears WaitingForAnswer so the head of
	/// the queue can be sent again. On the third try, the counter goes back to 0 and the head is
	/// dropped, so the next queued request is sent instead.
	/// </summary>
	IEnumerator Resend()
	{
		yield return new WaitForSeconds(10f);
		tries += 1;
		WaitingForAnswer = false;
		
		if(tries == 3)
		{
			tries = 0;
			if(AllJsons.Count >0)
			{
				AllJsons.RemoveAt(0);
			}
			Invoke("SendJsons",0.01f);
		}
		else
		{
			Invoke("SendJsons",0.01f);
		}
	}

	/// <summary>
	/// Rolls a special ability for a weapon on the client. The item's base ID is found at the same
	/// index as itemUid in the inventory's parallel lists. Only non-zero results are sent through
	/// UpdateItemAttr, so Common items and base IDs not listed here send nothing.
	/// </summary>
	private void AddWeaponSpecialAbility(string itemUid, string itemRarity)
	{
		int abilityMultiply = 0;
        int itemAbility = 0;
        string itemBaseId = CharacterData.Data.Inv_Items.Item_Base_ID[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(itemUid)];


        // The generator is seeded from the current tick count, truncated to int. randomNumber
        // chooses the multiplier, randomNumber2 decides whether an ability is granted, and
        // randomNumber3 then picks between two ability codes.
        UnityEngine.Random.InitState((int)System.DateTime.Now.Ticks);
        int randomNumber = UnityEngine.Random.Range(0, 100);
        int randomNumber2 = UnityEngine.Random.Range(0, 100);


        if (itemRarity == "Common")
        {
        }
        else if (itemRarity == "Rare")
        {
            // For Rare items, an ability is granted when randomNumber2 is below 20, a 20% chance.
            // For base ID 101, randomNumber 0–49 gives multiplier 0 and 50–99 gives 1.
            if (itemBaseId == "101")
            {
                if (randomNumber < 50)
                {
                    abilityMultiply = 0;
                }
                else
                {
                    abilityMultiply = 1;
                }
                if (randomNumber2 < 20)
                {

                    int randomNumber3 = UnityEngine.Random.Range(0, 100);
                    if (randomNumber3 < 50)
                    {
                        itemAbility = 2;
                    }
                    else
                    {
                        itemAbility = 6;
                    }
                }
                else
                {
                    itemAbility = 0;
                }
            }
            else if (itemBaseId == "102")
            {
                abilityMultiply = 0;
                if (randomNumber2 < 20)
                {

                    int randomNumber3 = UnityEngine.Random.Range(0, 100);
                    if (randomNumber3 < 50)
                    {
                        itemAbility = 5;
                    }
                    else
                    {
                        itemAbility = 7;
                    }
                }
                else
                {
                    itemAbility = 0;
                }
            }
            else if (itemBaseId == "103")
            {
                abilityMultiply = 0;
                if (randomNumber2 < 20)
                {
                    int randomNumber3 = UnityEngine.Random.Range(0, 100);
                    if (randomNumber3 < 50)
                    {
                        itemAbility = 2;
                    }
                    else
                    {
                        itemAbility = 4;
                    }
                }
                else
                {
                    itemAbility = 0;
                }
            }
            else if (itemBaseId == "104")
            {
                abilityMultiply = 0;

                if (randomNumber2 < 20)
                {
                    int randomNumber3 = UnityEngine.Random.Range(0, 100);
                    if (randomNumber3 < 50)
                    {
                        itemAbility = 2;
                    }
                    else
                    {
                        itemAbility = 4;
                    }
                }
                else
                {
                    itemAbility = 0;
                }

            }
            else if (itemBaseId == "105")
            {
                // For Rare items with base ID 105, randomNumber 33–65 gives multiplier 2; every
                // other value leaves it at 0. The ability code is always 3 when granted.
                if (randomNumber < 33)
                {
                    abilityMultiply = 0;
                }
                else if (randomNumber < 33)
                {
                    abilityMultiply = 1;
                }
                else if (randomNumber < 66)
                {
                    abilityMultiply = 2;
                }
                if (randomNumber2 < 20)
                {
                    itemAbility = 3;
                }
                else
                {
                    itemAbility = 0;
                }

            }
            else if (itemBaseId == "106")
            {
                abilityMultiply = 0;
                if (randomNumber2 < 20)
                {
                    int randomNumber3 = UnityEngine.Random.Range(0, 100);
                    if (randomNumber3 < 50)
                    {
                        itemAbility = 5;
                    }
                    else
                    {
                        itemAbility = 7;
                    }
                }
                else
                {
                    itemAbility = 0;
                }


            }
            else if (itemBaseId == "107")
            {
                // For Rare items with base ID 107, the multiplier is 0 or 2 with equal chance.
                if (randomNumber < 50)
                {
                    abilityMultiply = 0;
                }
                else
                {
                    abilityMultiply = 2;
                }

                if (randomNumber2 < 20)
                {
                    int randomNumber3 = UnityEngine.Random.Range(0, 100);
                    if (randomNumber3 < 50)
                    {
                        itemAbility = 1;
                    }
                    else
                    {
                        itemAbility = 8;
                    }
                }
                else
                {
                    itemAbility = 0;
                }

            }
            else if (itemBaseId == "108")
            {
                abilityMultiply = 0;
                if (randomNumber2 < 20)
                {
                    int randomNumber3 = UnityEngine.Random.Range(0, 100);
                    if (randomNumber3 < 50)
                    {
                        itemAbility = 5;
                    }
                    else
                    {
                        itemAbility = 7;
                    }
                }
                else
                {
                    itemAbility = 0;
                }


            }


        }
        else if (itemRarity == "Unique")
        {
            // For Unique items, the ability chance rises to 60%. Base IDs 101, 105 and 107 always
            // get multiplier 3; the others get 0.
            if (itemBaseId == "101")
            {
                abilityMultiply = 3;
                if (randomNumber2 < 60)
                {
                    int randomNumber3 = UnityEngine.Random.Range(0, 100);
                    if (randomNumber3 < 50)
                    {
                        itemAbility = 2;
                    }
                    else
                    {
                        itemAbility = 6;
                    }
                }
                else
                {
                    itemAbility = 0;
                }


            }
            else if (itemBaseId == "102")
            {
                abilityMultiply = 0;
                if (randomNumber2 < 60)
                {
                    int randomNumber3 = UnityEngine.Random.Range(0, 100);
                    if (randomNumber3 < 50)
                    {
                        itemAbility = 5;
                    }
                    else
                    {
                        itemAbility = 7;
                    }
                }
                else
                {
                    itemAbility = 0;
                }
            }
            else if (itemBaseId == "103")
            {
                abilityMultiply = 0;
                if (randomNumber2 < 60)
                {
                    int randomNumber3 = UnityEngine.Random.Range(0, 100);
                    if (randomNumber3 < 50)
                    {
                        itemAbility = 2;
                    }
                    else
                    {
                        itemAbility = 4;
                    }
                }
                else
                {
                    itemAbility = 0;
                }
            }
            else if (itemBaseId == "104")
            {
                abilityMultiply = 0;
                if (randomNumber2 < 60)
                {
                    int randomNumber3 = UnityEngine.Random.Range(0, 100);
                    if (randomNumber3 < 50)
                    {
                        itemAbility = 2;
                    }
                    else
                    {
                        itemAbility = 4;
                    }
                }
                else
                {
                    itemAbility = 0;
                }
            }
            else if (itemBaseId == "105")
            {
                abilityMultiply = 3;
                if (randomNumber2 < 60)
                {
                    itemAbility = 3;
                }
                else
                {
                    itemAbility = 0;
                }
            }
            else if (itemBaseId == "106")
            {
                abilityMultiply = 0;

                if (randomNumber2 < 60)
                {
                    int randomNumber3 = UnityEngine.Random.Range(0, 100);
                    if (randomNumber3 < 50)
                    {
                        itemAbility = 5;
                    }
                    else
                    {
                        itemAbility = 7;
                    }
                }
                else
                {
                    itemAbility = 0;
                }
            }
            else if (itemBaseId == "107")
            {
                abilityMultiply = 3;
                if (randomNumber2 < 60)
                {
                    int randomNumber3 = UnityEngine.Random.Range(0, 100);
                    if (randomNumber3 < 50)
                    {
                        itemAbility = 1;
                    }
                    else
                    {
                        itemAbility = 8;
                    }
                }
                else
                {
                    itemAbility = 0;
                }
            }
            else if (itemBaseId == "108")
            {
                abilityMultiply = 0;
                if (randomNumber2 < 60)
                {
                    int randomNumber3 = UnityEngine.Random.Range(0, 100);
                    if (randomNumber3 < 50)
                    {
                        itemAbility = 5;
                    }
                    else
                    {
                        itemAbility = 7;
                    }
                }
                else
                {
                    itemAbility = 0;
                }

            }



        }
        else if (itemRarity == "Legendary")
        {
            // For Legendary items, randomNumber2 < 100 always holds, so an ability is always
            // granted. For base ID 101, the multiplier is 0, 2 or 4 by thirds of randomNumber.
            if (itemBaseId == "101")
            {
                if (randomNumber < 33)
                {
                    abilityMultiply = 0;
                }
                else if (randomNumber < 66)
                {
                    abilityMultiply = 2;
                }
                else
                {
                    abilityMultiply = 4;
                }

                if (randomNumber2 < 100)
                {
                    int randomNumber3 = UnityEngine.Random.Range(0, 100);
                    if (randomNumber3 < 50)
                    {
                        itemAbility = 2;
                    }
                    else
                    {
                        itemAbility = 6;
                    }
                }
                else
                {
                    itemAbility = 0;
                }
            }
            else if (itemBaseId == "102")
            {
                abilityMultiply = 0;
                if(randomNumber2 < 100)
                {
                    int randomNumber3 = UnityEngine.Random.Range(0, 100);
                    if (randomNumber3 < 50)
                    {
                        itemAbility = 5;
                    }
                    else
                    {
                        itemAbility = 7;
                    }
                }
                else
                {
                    itemAbility = 0;
                }

            }
            else if (itemBaseId == "103")
            {
                abilityMultiply = 0;
                if(randomNumber2 < 100)
                {
                    int randomNumber3 = UnityEngine.Random.Range(0, 100);
                    if (randomNumber3 < 50)
                    {
                        itemAbility = 2;
                    }
                    else
                    {
                        itemAbility = 4;
                    }
                }
                else
                {
                    itemAbility = 0;
                }
            }
            else if (itemBaseId == "104")
            {
                abilityMultiply = 0;

                if (randomNumber2 < 100)
                {
                    int randomNumber3 = UnityEngine.Random.Range(0, 100);
                    if (randomNumber3 < 50)
                    {
                        itemAbility = 2;
                    }
                    else
                    {
                        itemAbility = 4;
                    }
                }
                else
                {
                    itemAbility = 0;
                }
                

            }
            else if (itemBaseId == "105")
            {
                // For Legendary items with base ID 105, randomNumber is split into fifths, giving
                // multipliers 0 to 4. For example, 45 falls in 40–59 and gives 2.
                if (randomNumber < 20)
                {
                    abilityMultiply = 0;
                }
                else if (randomNumber < 40)
                {
                    abilityMultiply = 1;
                }
                else if (randomNumber < 60)
                {
                    abilityMultiply = 2;
                }
                else if (randomNumber < 80)
                {
                    abilityMultiply = 3;

                }
                else
                {
                    abilityMultiply = 4;
                }

                if (randomNumber2 < 100)
                {
                    itemAbility = 3;

                }
                else
                {
                    itemAbility = 0;
                }

            }
            else if (itemBaseId == "106")
            {
                abilityMultiply = 0;

                if (randomNumber2 < 100)
                {
                    int randomNumber3 = UnityEngine.Random.Range(0, 100);
                    if (randomNumber3 < 50)
                    {
                        itemAbility = 5;
                    }
                    else
                    {
                        itemAbility = 7;
                    }
                }
                else
                {
                    itemAbility = 0;
                }


            }
            else if (itemBaseId == "107")
            {
                if (randomNumber < 33)
                {
                    abilityMultiply = 0;
                }
                else if (randomNumber < 66)
                {
                    abilityMultiply = 2;
                }
                else
                {
                    abilityMultiply = 4;
                }

                if (randomNumber2 < 100)
                {
                    int randomNumber3 = UnityEngine.Random.Range(0, 100);
                    if (randomNumber3 < 50)
                    {
                        itemAbility = 1;
                    }
                    else
                    {
                        itemAbility = 8;
                    }
                }
                else
                {
                    itemAbility = 0;
                }

            }
            else if (itemBaseId == "108")
            {
                abilityMultiply = 0;

                if (randomNumber2 < 100)
                {
                    int randomNumber3 = UnityEngine.Random.Range(0, 100);
                    if (randomNumber3 < 50)
                    {
                        itemAbility = 5;
                    }
                    else
                    {
                        itemAbility = 7;
                    }
                }
                else
                {
                    itemAbility = 0;
                }


            }
        }


        // The multiplier and the ability are sent as two separate attribute updates, each only
        // when it is non-zero.
        if (abilityMultiply != 0)
        {
            UpdateItemAttr("ItemAbilityMultiplier", abilityMultiply.ToString(), itemUid);
        }

        if (itemAbility != 0)
        {
            UpdateItemAttr("ItemSpecialAbility", itemAbility.ToString(), itemUid);
        }
    }

    /// <summary>
    /// Before the craft list is rebuilt, every craft list is replaced with a new empty list and
    /// every existing craft button is destroyed. Code that still holds the old list objects keeps
    /// their old contents.
    /// </summary>
    private void ReadCrafts()
    {
        CraftIcons = new List<Sprite>();
        CraftNames = new List<string>();
        CraftPrimaries = new List<string>();
        CraftSecondaries = new List<string>();
        CraftStats1 = new List<string>();
        CraftStats2 = new List<string>();
        CraftStats3 = new List<string>();
        CraftStats4 = new List<string>();
        CraftStats5 = new List<string>();
        CraftStats6 = new List<string>();
        CraftSlots = new List<string>();
        CraftRarities = new List<string>();
        CraftTypes = new List<string>();
        CraftBaseIds = new List<string>();
        CraftSkillSlots = new List<string>();

        for (int i = 0; i < CraftButtons.Count; i++)
        {
            Destroy(CraftButtons[i]);
        }

        CraftButtons = new List<GameObject>();
    }


    /// <summary>
    /// Clears the gem-reward lists, asks the inventory to refresh its purify IDs, and destroys each
    /// purify reward button GameObject.
    /// </summary>
    private void ReadPurifies()
    {
        GemsRewardsName = new List<string>();
        GemsRewardsValue = new List<string>();
        GemsRewardsTypeOfGem = new List<string>();

        Inventory.MyItemInventory.SendMessage("RefreshPurifiesIds");


        for (int i = 0; i < RewardPurifiesButtons.Count; i++)
        {
            Destroy(RewardPurifiesButtons[i]);
        }
    }


    private void PurifySecondReward()
    {

        // quantityRand is 0 to 99. Values 90–99 (10%) give a gem reward, values 60–89 (30%) give a
        // material, and values below 60 give no second reward.
        UnityEngine.Random.InitState((int)System.DateTime.Now.Ticks);
        int quantityRand = UnityEngine.Random.Range(0, 100);
        

        if (quantityRand > 89)
        {
            LootV2.TheLootSystem.GemReward();
        }
        else if (quantityRand > 59)
        {

            // The material index starts at 1, skipping MaterialNames[0]. Random.Range's integer
            // maximum is exclusive, so the quantity is 2 to 5.
            int itemRand = UnityEngine.Random.Range(1, CharacterData.Data.MaterialNames.Count);
            int itemQuantityRand = UnityEngine.Random.Range(2, 6);

            // Adds the rolled amount to the player's stored count of that material, passed as
            // text.
            UpdateStatPlayer(CharacterData.Data.MaterialNames[itemRand], itemQuantityRand.ToString());

            GameObject button = (GameObject)Instantiate(Resources.Load("INV_Button_Cratf_Result"));
            RewardPurifiesButtons.Add(button);

            button.GetComponent<CraftResultButton>().isPurifiy = true;

            // The result button is placed under purifiesParent with its local layout kept, and its
            // Toggle joins that parent's ToggleGroup. The CraftResultButton fields repeat the
            // icon, name and quantity shown on screen.
            button.transform.SetParent(Inventory.MyItemInventory.PurifyResults.purifiesParent, false);
            button.GetComponent<Toggle>().group = button.transform.parent.GetComponent<ToggleGroup>();
            button.transform.FindChild("Image").FindChild("ImageIcon").GetComponent<Image>().sprite = CharacterData.Data.MaterialIcons[itemRand];
            button.transform.FindChild("Name").GetComponent<Text>().text = (CharacterData.Data.MaterialNames[itemRand] + " x " + itemQuantityRand);
            button.GetComponent<CraftResultButton>().Icon = CharacterData.Data.MaterialIcons[itemRand];
            button.GetComponent<CraftResultButton>().CraftName = CharacterData.Data.MaterialNames[itemRand];
            button.GetComponent<CraftResultButton>().CraftPrimary = string.Empty;
            button.GetComponent<CraftResultButton>().CraftSecondary = "x " + itemQuantityRand;
        }
    }


    /// <summary>
    /// Records the gem's name in GemsRewardsName and sets GemReward before queuing the same
    /// "PickItem" request used for ordinary pickups.
    /// </summary>
    public void PickUpItemGem(string ItemName, int Rarity)
    {
        GemsRewardsName.Add(ItemName);
        GemReward = true;

        JSONObject obj = new JSONObject(JSONObject.Type.ARRAY);

        obj.Add("PickItem");
        obj.Add(CharacterData.Data.chara.Player_Name);
        obj.Add(CharacterData.Data.chara.Player_Password);
        obj.Add(ItemName);
        obj.Add(Rarity.ToString());

        AddJsonToSend(obj);
    }

    /// <summary>
    /// Maps a trimmed rarity name to a color: Common is white, Rare green, Unique cyan and
    /// Legendary yellow. Any other name leaves the RarityColor field unchanged, so the previous
    /// call's color is returned.
    /// </summary>
    private Color RetRarity(string rarity)
    {
        if (rarity.Trim() == "Common")
        {
            RarityColor = Color.white;
        }

        if (rarity.Trim() == "Rare")
        {
            RarityColor = Color.green;
        }

        if (rarity.Trim() == "Unique")
        {
            RarityColor = Color.cyan;
        }

        if (rarity.Trim() == "Legendary")
        {
            RarityColor = Color.yellow;
        }

        return RarityColor;
    }

}
