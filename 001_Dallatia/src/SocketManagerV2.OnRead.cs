/*
 * Reads each socket reply from the game server and turns it into local state. The quoted request
 * name picks one branch, and that branch parses the payload with SimpleJSON and writes it into
 * CharacterData, LootV2, Leaderboards, GameStats, the skill manager or the menu singletons.
 * Replies are matched to requests by position in the AllJsons queue, not by id. Several branches
 * also pop the front of their own first-in first-out lists, such as SkillAdds, DeletedItemIds,
 * AssignedCrystalId, CraftName and GemsRewardsName. The fields tries and WaitingForAnswer and the
 * Resend coroutine are shared with the sending side and are settled here after each reply. Startup
 * data arrives as a chain: base values are followed by RefreshAvailableItemList, the droppable
 * item reply queues RefreshItems when the inventory is empty, item replies schedule
 * RefreshProfiles outside Photon, and the profiles reply loads the next scene.
 */
using UnityEngine;
using SocketIO;
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine.UI;
using SimpleJSON;

public partial class SocketManagerV2 : MonoBehaviour {

	#region Events

	/// <summary>
	/// Handles every reply from the game server. e.data.list[0] holds the request name in quotes
	/// and e.data.list[1] holds the payload. Every branch that does not return early falls through
	/// to the shared tail at the end, which drops the answered request from AllJsons and sends the
	/// next one.
	/// </summary>
	public void OnRead(SocketIOEvent e){
		
		// Any exception below jumps straight to the catch, for example int.Parse on a missing
		// field or an index of -1 from IndexOf. Nothing done before the throw is undone, so lists
		// and fields that branch already changed keep their new values, and only the rest of that
		// branch is skipped.
		try{
			
			// myJson is a field, not a local, and every branch below reads from it. Replacing it
			// with an empty node first means a value parsed for the previous reply is never seen
			// while handling this one.
			myJson = new JSONNode();
			
			// Raw replies are logged only inside the editor and only while EditorDebug is set, so
			// builds log nothing at this point.
			if(Application.isEditor && EditorDebug)
			
			    Debug.Log(e.data.ToString());
			
			            // Arrays of objects are not parsed as a whole. The payload is split as
			            // text on "},{", so each fragment is missing braces depending on its
			            // position. For [{"a":1},{"b":2},{"c":3}] with the brackets stripped, the
			            // fragments are {"a":1 then "b":2 then "c":3}. That is why the first
			            // fragment gets a closing brace, the middle ones get both braces and the
			            // last one gets an opening brace.
			            string [] separators = new string[]{"},{"};
			
			// A not-logged-in error discards the request at the front of the queue without
			// resending it. No further request is sent from here.
			if(e.data.list.Count > 1 && e.data.list[1].ToString().Substring(1, e.data.list[1].ToString().Length - 2) == "Error: You should login first.")
			{
				// RemoveAt(0) on an empty list throws, so the count is checked first. With an
				// empty queue, the watchdog and the waiting flag are left as they are.
				if(AllJsons.Count > 0)
				{
					// The entry discarded is the request at the front, which is the one this reply
					// is taken to answer.
					AllJsons.RemoveAt(0);
					
					// StopCoroutine with a name stops only coroutines started with the same name
					// string, which is how Resend is started everywhere in this method.
					StopCoroutine("Resend");
					
					WaitingForAnswer = false;					
				}
			
				// Returning here skips the shared tail, so tries keeps whatever value it had
				// instead of being reset to 0.
				return;
			}
			
			// Substring(1, 5) below needs at least six characters of payload text. A short payload
			// such as [] has only two, so it bypasses the error test and continues to normal
			// handling.
			if(e.data.list.Count > 1)
			if(e.data.list[1].ToString().Length >= 6)
			{
				// Any other reply starting with "Error" keeps the request queued and resends it.
				// The check is Substring(1, 5) because the payload starts with a quote. The
				// request is not removed from the queue.
				if(e.data.list[1].ToString().Substring(1, 5) == "Error" || e.data.list[1].ToString().Substring(1, 4) == "rror")
				{
					// The resend starts only when something is queued. With an empty queue the
					// error reply is dropped and nothing else happens.
					if(AllJsons.Count > 0)
					{
						StartCoroutine("Resend");
					}
				
					// This return skips the shared tail as well, so tries is not reset and the
					// failed request stays at the front, where Resend works on it.
					return;
				}
			}
			
			// Starts the watchdog that resends when no answer comes. It is stopped again in the
			// shared tail once the reply has been handled.
			StartCoroutine("Resend"); //Start check for Dropped connection
			
            // After three tries the connection counts as dropped. The request at the front is
            // discarded and the queue moves on, but this reply is still processed below.
            if(tries == 3)//Dropped connection
            {
                // The watchdog started just above is stopped again at once, so the dropped request
                // is not resent.
                StopCoroutine("Resend");

                WaitingForAnswer = false;
                
                // Here the front request is removed, and after this reply is handled the shared
                // tail removes the new front entry too. When the queue holds at least two entries,
                // two of them therefore leave it on this path.
                if(AllJsons.Count > 0)
                    AllJsons.RemoveAt(0);

               	// SendJsons is scheduled here and scheduled again by the shared tail, so two
               	// delayed calls are pending after a dropped connection.
               	Invoke("SendJsons", .01f);
            }

			// Strips the surrounding quotes from the request name.
			Request = e.data.list[0].ToString().Substring(1, e.data.list[0].ToString().Length - 2);

			// Branches are chosen by exact, case-sensitive text. A request name with no branch
			// does nothing inside the try and goes straight to the shared tail.
			if(Request == "GetFriendList")//Request
			{
				// Only this branch trims the payload before comparing it with []. The other
				// empty-list checks compare the untrimmed text, so surrounding spaces would not
				// match there.
				if(e.data.list[1].ToString().Trim() != "[]")
				{
					// StringSplitOptions.None keeps every piece, so the number of fragments is
					// always the number of },{ matches plus one. Two friends give two fragments
					// and five friends give five.
					string[] Returned = e.data.list[1].ToString().Substring(1, e.data.list[1].ToString().Length - 2).Split(separators, StringSplitOptions.None);
					
					for(int i = 0; i < Returned.Length; i++)
					{
						// Fragment 0 is either the only element of the array or the start of
						// several, and the test on its last character tells the two cases apart.
						if(i == 0)
						{
							// When the array has one element, its only fragment already ends with
							// '}' and is parsed unchanged.
							if(Returned[i][Returned[i].Length -1] != '}')
								myJson = JSON.Parse(Returned[i] + "}");
							else
								myJson = JSON.Parse(Returned[i]);
						}
						else if(i == Returned.Length - 1)
						{
							// The last fragment already ends with '}' from the array, so only the
							// opening brace is added.
							myJson = JSON.Parse("{" + Returned[Returned.Length -1]);
						}
						else
						{
							// Middle fragments lost both braces to the split on each side, so both
							// are put back before parsing.
							myJson = JSON.Parse("{" + Returned[i] + "}");
						}					

						// One AddFriend call is made per element, in the order the server listed
						// the friends.
						CharacterData.Data.AddFriend (myJson["nickname"].Value.ToString());
					}
				}
			}
			else if(Request == "GetPlayerStats")//Request
			{
				// Cutting the first and last character of the payload text turns a one-element
				// array such as [{"a":1}] into {"a":1}, which is then parsed as a single object.
				myJson = JSON.Parse(e.data.list[1].ToString().Substring(1, e.data.list[1].ToString().Length - 2));
					
				// On the first stats reply only: if every int and float stat from the server is
				// "0", the server is treated as having no stats for this player. On Steam, the
				// local non-zero values are then uploaded. On later replies the server values
				// overwrite the local ones.
				if(!ReadStats)
				{
					//Check if all stats are 0, if that is true, it means the server does not have any stat for the player, so create new stats for him
					//Based on what he has on steam
					bool AllStats = false;
					
					// AllStats becomes true as soon as any single stat on the server is not "0".
					for(int i = 0; i < GameStats.AllTheStats.StatsCodeNames.Count; i++)
					{
						// The comparison is on text, so any value other than exactly "0", such as
						// "0.0", counts as a stat the server already holds.
						if(myJson[GameStats.AllTheStats.StatsCodeNames[i]].Value != "0")
						{
							AllStats = true;
						}
					}
					
					for(int i = 0; i < GameStats.AllTheStats.FloatStatsCodeNames.Count; i++)
					{
						if(myJson[GameStats.AllTheStats.FloatStatsCodeNames[i]].Value != "0")
						{
							AllStats = true;
						}
					}
					
					// When no server stats are found on a platform other than Steam, nothing is
					// uploaded. ReadStats is still set to true below, so later replies take the
					// else branch.
					if(!AllStats)
					{
						if(MyGamePlatform == GamePlatforms.Steam)
						{
							for(int i = 0; i < GameStats.AllTheStats.StatsCodeNames.Count; i++)
							{
								// Local values are compared as text too. Only those whose text is
								// not "0" are sent, so zero stats are not written to the server.
								if(GameStats.AllTheStats.StatsCurValues[i].ToString() != "0")
								{
									// Each non-zero local stat is sent through UpdateStat and also
									// written to the Steam stats, so both receive the same local
									// value.
									UpdateStat(GameStats.AllTheStats.StatsCodeNames[i], GameStats.AllTheStats.StatsCurValues[i].ToString());
									
									ZENRELORSteamStats.SteamStats.UpdateStat(GameStats.AllTheStats.StatsCodeNames[i], GameStats.AllTheStats.StatsCurValues[i]);
								}
							}
							
							for(int i = 0; i < GameStats.AllTheStats.FloatStatsCodeNames.Count; i++)
							{
								if(GameStats.AllTheStats.FloatStatsCurValues[i].ToString() != "0")
								{
									UpdateStat(GameStats.AllTheStats.FloatStatsCodeNames[i], GameStats.AllTheStats.FloatStatsCurValues[i].ToString());
									
									ZENRELORSteamStats.SteamStats.UpdateStat(GameStats.AllTheStats.FloatStatsCodeNames[i], GameStats.AllTheStats.FloatStatsCurValues[i]);
								}
							}
						}
					}
					else
					{
						// When the server does hold stats, its non-zero values replace the local
						// ones, and each replaced value is mirrored to Steam right after it is
						// set.
						for(int i = 0; i < GameStats.AllTheStats.StatsCodeNames.Count; i++)
						{
							// Stats whose server value is "0" are skipped, so a local value is
							// never lowered to zero by this reply.
							if(myJson[GameStats.AllTheStats.StatsCodeNames[i]].Value != "0")
							{
								// int.Parse throws on text that is not a whole number. That ends
								// the branch before ReadStats is set, so the next stats reply runs
								// this first-reply check again.
								GameStats.AllTheStats.SetStat(GameStats.AllTheStats.StatsCodeNames[i], int.Parse(myJson[GameStats.AllTheStats.StatsCodeNames[i]].Value));
								
								// The Steam stat is written from StatsCurValues at the same index
								// i that was just set, so StatsCurValues must share its order with
								// StatsCodeNames.
								ZENRELORSteamStats.SteamStats.UpdateStat(GameStats.AllTheStats.StatsCodeNames[i], GameStats.AllTheStats.StatsCurValues[i]);
							}
						}
						
						for(int i = 0; i < GameStats.AllTheStats.FloatStatsCodeNames.Count; i++)
						{
							if(myJson[GameStats.AllTheStats.FloatStatsCodeNames[i]].Value != "0")
							{
								GameStats.AllTheStats.SetStat(GameStats.AllTheStats.FloatStatsCodeNames[i], float.Parse(myJson[GameStats.AllTheStats.FloatStatsCodeNames[i]].Value));
								
								ZENRELORSteamStats.SteamStats.UpdateStat(GameStats.AllTheStats.FloatStatsCodeNames[i], GameStats.AllTheStats.FloatStatsCurValues[i]);
							}
						}
					}
					
					ReadStats = true;
				}
				else
				{
					// Later replies only update local stats. Steam is not written on this path.
					for(int i = 0; i < GameStats.AllTheStats.StatsCodeNames.Count; i++)
					{
						if(myJson[GameStats.AllTheStats.StatsCodeNames[i]].Value != "0")
						{
							GameStats.AllTheStats.SetStat(GameStats.AllTheStats.StatsCodeNames[i], int.Parse(myJson[GameStats.AllTheStats.StatsCodeNames[i]].Value));
						}
					}
					
					for(int i = 0; i < GameStats.AllTheStats.FloatStatsCodeNames.Count; i++)
					{
						if(myJson[GameStats.AllTheStats.FloatStatsCodeNames[i]].Value != "0")
						{
							GameStats.AllTheStats.SetStat(GameStats.AllTheStats.FloatStatsCodeNames[i], float.Parse(myJson[GameStats.AllTheStats.FloatStatsCodeNames[i]].Value));
						}
					}
				}
			}
			else if(Request == "UpdatePlayerStats")//Request
			{
				myJson = JSON.Parse(e.data.list[1].ToString().Substring(1, e.data.list[1].ToString().Length - 2));
				
				// As in GetPlayerStats, fields whose text is "0" are skipped, so no int stat is
				// lowered to zero by this reply.
				for(int i = 0; i < GameStats.AllTheStats.StatsCodeNames.Count; i++)
				{
					if(myJson[GameStats.AllTheStats.StatsCodeNames[i]].Value != "0")
					{
						// A non-null PhotonNetwork.room means the player is inside a room, which
						// is the only case where the armour play-time exception applies.
						if(PhotonNetwork.room != null)
						{
							// While in a Photon room, these three armour play-time stats are not
							// overwritten from the server. All other int stats are.
							if(GameStats.AllTheStats.StatsCodeNames[i] != "PlayWithLightArmourTime" && GameStats.AllTheStats.StatsCodeNames[i] != "PlayWithMedicArmourTime" && GameStats.AllTheStats.StatsCodeNames[i] != "PlayWithHeavyArmourTime")
							    GameStats.AllTheStats.SetStat(GameStats.AllTheStats.StatsCodeNames[i], int.Parse(myJson[GameStats.AllTheStats.StatsCodeNames[i]].Value));
						}
						else
							GameStats.AllTheStats.SetStat(GameStats.AllTheStats.StatsCodeNames[i], int.Parse(myJson[GameStats.AllTheStats.StatsCodeNames[i]].Value));
					}
				}
				
				// Float stats have no room exception. Every non-zero server value is taken.
				for(int i = 0; i < GameStats.AllTheStats.FloatStatsCodeNames.Count; i++)
				{
					if(myJson[GameStats.AllTheStats.FloatStatsCodeNames[i]].Value != "0")
					{
						GameStats.AllTheStats.SetStat(GameStats.AllTheStats.FloatStatsCodeNames[i], float.Parse(myJson[GameStats.AllTheStats.FloatStatsCodeNames[i]].Value));
					}
				}
			}
			else if(Request == "GetPendingFriendRequests")//Request
			{
			    // An empty pending list still refreshes the badge from the nicknames already held
			    // locally.
			    if(e.data.list[1].ToString() == "[]")
                {
                    // The count shown comes from the local pending list. This reply carries no
                    // names to add to it.
                    if(CharacterData.Data.chara.PendingFriendsNicknames.Count > 0)
                    {
						UI_NEW_CONTROLLER.MyUI.FriendPendingText.transform.parent.gameObject.SetActive(true);
						UI_NEW_CONTROLLER.MyUI.FriendPendingText.text = CharacterData.Data.chara.PendingFriendsNicknames.Count.ToString();
                    }
                    else
						UI_NEW_CONTROLLER.MyUI.FriendPendingText.transform.parent.gameObject.SetActive(false);
					
					// The loading overlay is hidden only on the empty path. A non-empty reply
					// leaves the overlay as it is.
					Loading.LoadingScreen.StopLoading();
                }
                else
                {
				    string[] Returned = e.data.list[1].ToString().Substring(1, e.data.list[1].ToString().Length - 2).Split(separators, StringSplitOptions.None);
                    // done starts false and is set only for the final element, so every earlier
                    // AddPendingFriend call receives false.
                    bool done = false;

				    for(int i = 0; i < Returned.Length; i++)
				    {
					    if(i == 0)
					    {
						    if(Returned[i][Returned[i].Length -1] != '}')
							    myJson = JSON.Parse(Returned[i] + "}");
						    else
                            {
							    myJson = JSON.Parse(Returned[i]);
                                // done is true for the last element. With a single element, that
                                // element is the first fragment, which already ends in '}'.
                                done = true;
                            }
					    }
					    else if(i == Returned.Length - 1)
					    {
						    myJson = JSON.Parse("{" + Returned[Returned.Length -1]);
                                done = true;
					    }
					    else
					    {
						    myJson = JSON.Parse("{" + Returned[i] + "}");
					    }						

					    // done tells AddPendingFriend when the final nickname of this reply has
					    // been added.
					    CharacterData.Data.AddPendingFriend(myJson["nickname"].Value.ToString(), done);
				    }

				    // CheckPendingFriends is sent once, after every pending nickname in the reply
				    // has been added.
				    UI_NEW_CONTROLLER.MyUI.SendMessage("CheckPendingFriends");
                }
			}
			else if(Request == "SendFriendRequest")//Request
			{
				myJson = JSON.Parse(e.data.list[1].ToString().Substring(1, e.data.list[1].ToString().Length - 2));

                // This log is not limited to the editor, unlike the raw-reply log at the start of
                // the method.
                Debug.Log(myJson.ToString());

				// error_code is read with its quotes, so the quotes are stripped before comparing.
				// A value of "null" means the request succeeded.
				if(myJson["error_code"].ToString().Substring(1, myJson["error_code"].ToString().Length - 2) == "null")
				{
					// The font size is set before the MyUI check below, so the menu controller has
					// to exist on this path.
					UI_NEW_CONTROLLER.MyUI.FriendReqResult.fontSize = 50;

                    // The success text is written only when the menu controller exists.
                    if(UI_NEW_CONTROLLER.MyUI)
					    UI_NEW_CONTROLLER.MyUI.FriendReqResult.text = "Friend request send";
				}
				else
                {
                    // On failure, the error code text itself, with its quotes removed, is shown as
                    // the result.
                    if(UI_NEW_CONTROLLER.MyUI)
					    UI_NEW_CONTROLLER.MyUI.FriendReqResult.text = myJson["error_code"].ToString().Substring(1, myJson["error_code"].ToString().Length - 2);
				}
			}
			else if(Request == "AcceptFriendRequest")//Request
			{
				// Accepting or removing a friend re-requests the whole friend list instead of
				// editing it locally.
				GetFriendList();
			}
			else if(Request == "RejectFriendRequest")//Request
			{
				
			}
			else if(Request == "RemoveFriend")//Request
			{				
				GetFriendList();
			}
			else if(Request == "GetMaps")//Request
			{
				// There is no empty-list check here. For [] the stripped text is empty, the split
				// gives one empty fragment, and reading that fragment's last character throws. The
				// catch logs it and the shared tail still runs.
				string[] Returned = e.data.list[1].ToString().Substring(1, e.data.list[1].ToString().Length - 2).Split(separators, StringSplitOptions.None);
				
				for(int i = 0; i < Returned.Length; i++)
				{
					if(i == 0)
					{
						if(Returned[i][Returned[i].Length -1] != '}')
							myJson = JSON.Parse(Returned[i] + "}");
						else
							myJson = JSON.Parse(Returned[i]);
					}
					else if(i == Returned.Length - 1)
					{
						myJson = JSON.Parse("{" + Returned[Returned.Length -1]);
					}
					else
					{
						myJson = JSON.Parse("{" + Returned[i] + "}");
					}

					bool Unlocked = true; 
					
					// The map starts unlocked unless the server reports lockstate "true".
					if(myJson["dungeon_lockstate"].Value == "true")
					{
						Unlocked = false;
					}
					
					// Every dungeon_type other than exactly "Dungeon" is handled as a guild hall,
					// including any type the client does not know.
					bool isGuildHall = true;
					
					if(myJson["dungeon_type"].Value == "Dungeon")
					{
						isGuildHall = false;
					}
					else
					{
						// For a guild hall, an end-lock time already in the past unlocks the area
						// even when lockstate is "true".
						if(myJson["dungeon_endlocktime"].Value != "null")
						{
							// DateTime.Parse reads the text with the current culture, and the
							// result is compared with local time. Compare returns 0 or less when
							// the end-lock time is at or before now, so an end time one minute in
							// the past unlocks the area.
							if(DateTime.Compare(DateTime.Parse(myJson["dungeon_endlocktime"].Value), System.DateTime.Now) <= 0)
							    Unlocked = true;
						}
					}

					// Improvements are parsed and the area is added only when the menu controller
					// exists. Without it the UI part is skipped, but the guild hall record below
					// is still made.
					if(UI_NEW_CONTROLLER.MyUI)
					{
						List<int> Improvements = new List<int>();

						string [] separators2 = new string[]{","};
						
						// The improvements array is turned into text and cut by position.
						// Substring(2, Length - 3) drops two leading characters and one trailing
						// character, and each element then has its first and last character
						// removed before being parsed as an int. If the text layout of the array
						// changes, these offsets break.
						string ImproString = myJson["dungeon_improvements"].AsArray.ToString().Trim();

						ImproString = ImproString.Substring(2, ImproString.Length-3);

						string[] Imp = ImproString.Split(separators2, StringSplitOptions.None);

						for(int j = 0; j < Imp.Length; j++)
						{
							string temp = Imp[j].Trim();

							// For an array text of [ "1", "2" ], the cut leaves "1", "2" and a
							// trailing space. The comma split and Trim then give "1" and "2", and
							// dropping the first and last character leaves 1 and 2.
							temp = temp.Substring(1, temp.Length - 2);

							// int.Parse throws on anything that is not a whole number once the
							// quotes are gone, which ends the reply's handling in the catch.
							Improvements.Add(int.Parse(temp));
						}

						// PlayMenuMap.TheMap is used here without a null check, so the map must
						// exist whenever the menu controller does. CheckRooms below is guarded
						// separately.
						PlayMenuMap.TheMap.AddArea(myJson["dungeon_name"].Value, int.Parse(myJson["dungeon_difficulty"].Value), int.Parse(myJson["dungeon_eventid"].Value), isGuildHall, Unlocked, Improvements, myJson["dungeon_bonuses"].Value, myJson["master_guildname"].Value, myJson["dungeon_endlocktime"].Value, myJson["dungeon_wintime"].Value);
					}

					// Guild halls are recorded in CharacterData even when no menu UI exists.
					if(isGuildHall)
						CharacterData.Data.AddGuildArea(myJson["dungeon_name"].Value, myJson["master_guildname"].Value, myJson["dungeon_bonuses"].Value);
				}

				// CheckRooms runs once, after all areas from this reply have been added.
				if(PlayMenuMap.TheMap)
					PlayMenuMap.TheMap.SendMessage("CheckRooms");
			}
			else if(Request == "ImproveMap")//Request
			{
				// ImproveMap returns a single area object, not an array, so it is parsed whole
				// with no fragment handling.
				myJson = JSON.Parse(e.data.list[1].ToString().Substring(1, e.data.list[1].ToString().Length - 2));
				
				bool Unlocked = true; 
				
				if(myJson["dungeon_lockstate"].Value == "true")
				{
					Unlocked = false;
				}
				
				bool isGuildHall = true;
				
				if(myJson["dungeon_type"].Value == "Dungeon")
				{
					isGuildHall = false;
				}
				else
				{
					if(myJson["dungeon_endlocktime"].Value != "null")
					{
						if(DateTime.Compare(DateTime.Parse(myJson["dungeon_endlocktime"].Value), System.DateTime.Now) <= 0)
						    Unlocked = true;
					}
				}

				if(UI_NEW_CONTROLLER.MyUI)
				{
					List<int> Improvements = new List<int>();
					
					string [] separators2 = new string[]{","};
					
					string ImproString = myJson["dungeon_improvements"].AsArray.ToString().Trim();
					
					ImproString = ImproString.Substring(2, ImproString.Length-3);
					
					string[] Imp = ImproString.Split(separators2, StringSplitOptions.None);
					
					for(int j = 0; j < Imp.Length; j++)
					{
						string temp = Imp[j].Trim();
						
						temp = temp.Substring(1, temp.Length - 2);
						
						Improvements.Add(int.Parse(temp));
					}
					
					// Same handling as a GetMaps entry, except that no win time is passed.
					PlayMenuMap.TheMap.AddArea(myJson["dungeon_name"].Value, int.Parse(myJson["dungeon_difficulty"].Value), int.Parse(myJson["dungeon_eventid"].Value), isGuildHall, Unlocked, Improvements, myJson["dungeon_bonuses"].Value, myJson["master_guildname"].Value, myJson["dungeon_endlocktime"].Value, string.Empty);
				}

				// As in GetMaps, the guild hall record does not depend on the menu controller
				// being present.
				if(isGuildHall)
					CharacterData.Data.AddGuildArea(myJson["dungeon_name"].Value, myJson["master_guildname"].Value, myJson["dungeon_bonuses"].Value);
				
				if(PlayMenuMap.TheMap)
					PlayMenuMap.TheMap.SendMessage("CheckRooms");
				
				// Improving a map can change the player's guild data, so the player is refreshed
				// afterwards.
				RefreshPlayer();
			}
			else if(Request == "RefreshPlayer")//Request
			{
				// RefreshPlayer returns one player object. Guild, experience, level and rank
				// fields are all read from it.
				myJson = JSON.Parse(e.data.list[1].ToString().Substring(1, e.data.list[1].ToString().Length - 2));

				// Role and points are stored as received, as text, before the guild name is
				// checked. A player without a guild still gets whatever role text the server
				// sends.
				CharacterData.Data.chara.GuildRole = myJson["user_guildrole"].Value;
				CharacterData.Data.chara.GuildPoints = myJson["guild_points"].Value;
				
				// The server sends the text "null" when the player has no guild.
				if(myJson["guild_name"].Value == "null")
				{
					// Menu teardown runs only when a guild name was set locally, that is, when the
					// player has just lost the guild.
					if(CharacterData.Data.chara.GuildName != string.Empty)
					    if(UI_NEW_CONTROLLER.MyUI)
						{
							UI_NEW_CONTROLLER.MyUI.Guild.LeftGuild();
							UI_NEW_CONTROLLER.MyUI.Guild.GuildName.text = string.Empty;
							UI_NEW_CONTROLLER.MyUI.Guild.GuildIcon.enabled = false;
						}

					// The guild fields are cleared whether or not the menu existed, so local state
					// matches the server's "null".
					CharacterData.Data.chara.GuildName = string.Empty;
					CharacterData.Data.chara.GuildIcon = string.Empty;
					
					CharacterData.Data.chara.GuildCrystals = 0;
					
					CharacterData.Data.chara.GuildMaxMembers = 0;
				}
				else
				{
					CharacterData.Data.chara.GuildName = myJson["guild_name"].Value;
					CharacterData.Data.chara.GuildIcon = myJson["guild_icon"].Value;
					// int.Parse throws on a non-numeric crystal or member count, and the name and
					// icon already set above remain.
					CharacterData.Data.chara.GuildCrystals = int.Parse(myJson["guild_crystals"].Value);
					CharacterData.Data.chara.GuildMaxMembers = int.Parse(myJson["guild_mmembers"].Value);
					
					if(UI_NEW_CONTROLLER.MyUI)
					{
						UI_NEW_CONTROLLER.MyUI.GuildName.text = CharacterData.Data.chara.GuildName;
						UI_NEW_CONTROLLER.MyUI.Guild.GuildName.text = CharacterData.Data.chara.GuildName;
						UI_NEW_CONTROLLER.MyUI.Guild.GuildIcon.enabled = true;
						// The icon name comes from the guild leaderboard list. A guild not yet
						// added there gives an empty name from RetIconName, and that empty name is
						// what ReturnGuildIcon receives.
						UI_NEW_CONTROLLER.MyUI.Guild.GuildIcon.sprite = UI_NEW_CONTROLLER.MyUI.Guild.ReturnGuildIcon(Leaderboards.AllLeaderBoards.RetIconName(CharacterData.Data.chara.GuildName));
					}
				}
				
				// Unlike AddPlayerXP, this branch stores the level exactly as sent, with no cap at
				// 40.
				CharacterData.Data.chara.Player_XP = myJson["user_experience"].Value;
				CharacterData.Data.chara.Player_Level = myJson["user_level"].Value;
				// Season and all-time ranks come from the fields user_seasonthesis and
				// user_alltimethesis. int.Parse throws if either is missing.
				CharacterData.Data.chara.Player_Rank = int.Parse(myJson["user_seasonthesis"].Value);
				CharacterData.Data.chara.Player_World_Rank = int.Parse(myJson["user_alltimethesis"].Value);

				if(UI_NEW_CONTROLLER.MyUI)
				{
                    // The label is looked up by name twice, once to check and once to write.
                    // GameObject.Find returns null when no active object has that name, so a
                    // hidden label is skipped.
                    if(GameObject.Find("PlayerLevel"))
					    GameObject.Find("PlayerLevel").transform.FindChild("Text").GetComponent<Text>().text = myJson["user_level"].Value;
					
					UI_NEW_CONTROLLER.MyUI.WorldRank.text = CharacterData.Data.chara.Player_World_Rank.ToString();
					// In the world card, the Level field holds the all-time rank and Points holds
					// Player_Rank_PointsTotal, which this reply does not change.
					UI_NEW_CONTROLLER.MyUI.WorldSeason.GetComponent<Guild>().Name.text = CharacterData.Data.chara.Player_NickName;
					UI_NEW_CONTROLLER.MyUI.WorldSeason.GetComponent<Guild>().Points.text = CharacterData.Data.chara.Player_Rank_PointsTotal.ToString();
					UI_NEW_CONTROLLER.MyUI.WorldSeason.GetComponent<Guild>().Level.text = CharacterData.Data.chara.Player_World_Rank.ToString();
					UI_NEW_CONTROLLER.MyUI.WorldSeason.SetActive(true);

					// The season card uses the season rank and Player_Rank_Points the same way.
					// Both cards are switched on after they are filled.
					UI_NEW_CONTROLLER.MyUI.PlayerRank.text = CharacterData.Data.chara.Player_Rank.ToString();
					UI_NEW_CONTROLLER.MyUI.CurrentSeason.GetComponent<Guild>().Name.text = CharacterData.Data.chara.Player_NickName;
					UI_NEW_CONTROLLER.MyUI.CurrentSeason.GetComponent<Guild>().Points.text = CharacterData.Data.chara.Player_Rank_Points.ToString();
					UI_NEW_CONTROLLER.MyUI.CurrentSeason.GetComponent<Guild>().Level.text = CharacterData.Data.chara.Player_Rank.ToString();
					UI_NEW_CONTROLLER.MyUI.CurrentSeason.SetActive(true);
					
					// Exps is first set to the raw experience and then replaced below by the
					// current/maximum text.
					UI_NEW_CONTROLLER.MyUI.Exps.text = myJson["user_experience"].Value;
				
					// xp_to_next_level is the bar maximum and user_experience is the current
					// value. For example, "350" of "1000" displays as 350/1000.
					float xpMax = float.Parse((string)myJson["xp_to_next_level"]);
				
					float xpCur = float.Parse(CharacterData.Data.chara.Player_XP);
				
					UI_NEW_CONTROLLER.MyUI.Exps.text = xpCur.ToString() + "/" + xpMax.ToString();
				
					// The bar maximum uses int.Parse while the label above used float.Parse. A
					// maximum with a fractional part is therefore accepted above but throws here.
					UI_NEW_CONTROLLER.MyUI.ExbBar.valueMax = int.Parse(myJson["xp_to_next_level"]);
				
					// The cast truncates toward zero, so 350.7 experience fills the bar to 350.
					UI_NEW_CONTROLLER.MyUI.ExbBar.valueCurrent = (int)xpCur;
				}
			}
			else if(Request == "GetCurrentSeason")//Request
			{
				myJson = JSON.Parse(e.data.list[1].ToString().Substring(1, e.data.list[1].ToString().Length - 2));
				
				if(UI_NEW_CONTROLLER.MyUI)
				    UI_NEW_CONTROLLER.MyUI.CurrentSeasonText.text = myJson["season_num"].Value;
				
				// A value shorter than 19 characters makes the last Substring, the seconds at
				// 17–18, throw, and the season id below is then not stored.
				string seasonEndDate = myJson["season_enddate"].Value;
				
				// season_enddate is read by fixed offsets: year at 0–3, month at 5–6, day at 8–9,
				// hour at 11–12, minute at 14–15 and second at 17–18. The value has to keep
				// exactly that layout.
				gameObject.GetComponent<SeasonScript>().CompareTwoDates(int.Parse(seasonEndDate.Substring(0, 4)), int.Parse(seasonEndDate.Substring(5, 2)), int.Parse(seasonEndDate.Substring(8, 2)), int.Parse(seasonEndDate.Substring(11, 2)), int.Parse(seasonEndDate.Substring(14, 2)), int.Parse(seasonEndDate.Substring(17, 2)));
				
				// The season id is stored only after the date comparison. If the date cut throws,
				// the previous id stays.
				gameObject.GetComponent<SeasonScript>().currentSeasonId = myJson["season_num"].Value;
			}
			else if(Request == "GetCurrentSeasonLeaderboards")//Request
			{
				// An empty page ends season paging. Sorting still runs, then the shared tail is
				// applied early.
				if(e.data.list[1].ToString() == "[]")
                {
                    tries = 0;

                    // SortSeason also redraws the table, so an empty page still draws the entries
                    // gathered from earlier pages.
                    Leaderboards.AllLeaderBoards.SendMessage("SortSeason");
                    
                    LastSeasonPageChecked = 1;

                    StopCoroutine("Resend");
                    
                    WaitingForAnswer = false;
                    
                    if(AllJsons.Count > 0)
                        AllJsons.RemoveAt(0);

                    Invoke("SendJsons", .01f);

                    return;
                }
				
				// Each element holds one player's nickname and user_seasonpts.
				string[] Returned = e.data.list[1].ToString().Substring(1, e.data.list[1].ToString().Length - 2).Split(separators, StringSplitOptions.None);
				
				for(int i = 0; i < Returned.Length; i++)
				{
					if(i == 0)
					{
						if(Returned[i][Returned[i].Length -1] != '}')
							myJson = JSON.Parse(Returned[i] + "}");
						else
							myJson = JSON.Parse(Returned[i]);
					}
					else if(i == Returned.Length - 1)
					{
						myJson = JSON.Parse("{" + Returned[Returned.Length -1]);
					}
					else
					{
						myJson = JSON.Parse("{" + Returned[i] + "}");
					}
					
					// AddSeasonPlayer updates a player already listed instead of adding a second
					// entry, so a page that arrives twice does not duplicate names.
					Leaderboards.AllLeaderBoards.AddSeasonPlayer(myJson["nickname"].Value, int.Parse(myJson["user_seasonpts"].Value));
				}
				
				// The list is sorted and its table rebuilt after every page, not only after the
				// last one.
				Leaderboards.AllLeaderBoards.SendMessage("SortSeason");
				
				// LastSeasonPageChecked is reset to 1 after every page, so paging restarts from
				// the first page next time.
				LastSeasonPageChecked = 1;
			}
			else if(Request == "GetTotalSeasonLeaderboards")//Request
			{
				if(e.data.list[1].ToString() == "[]")
                {
                    tries = 0;

                    Leaderboards.AllLeaderBoards.SendMessage("SortSeason");
                    
                    LastSeasonPageChecked = 1;

                    StopCoroutine("Resend");
                    
                    WaitingForAnswer = false;
                    
                    if(AllJsons.Count > 0)
                        AllJsons.RemoveAt(0);

                    Invoke("SendJsons", .01f);

                    return;
                }
				
				string[] Returned = e.data.list[1].ToString().Substring(1, e.data.list[1].ToString().Length - 2).Split(separators, StringSplitOptions.None);
				
				for(int i = 0; i < Returned.Length; i++)
				{
					if(i == 0)
					{
						if(Returned[i][Returned[i].Length -1] != '}')
							myJson = JSON.Parse(Returned[i] + "}");
						else
							myJson = JSON.Parse(Returned[i]);
					}
					else if(i == Returned.Length - 1)
					{
						myJson = JSON.Parse("{" + Returned[Returned.Length -1]);
					}
					else
					{
						myJson = JSON.Parse("{" + Returned[i] + "}");
					}
					
					// Points for the all-time board come from user_totalspts. Names already listed
					// get the new points, as with the season board.
					Leaderboards.AllLeaderBoards.AddGlobalPlayer(myJson["nickname"].Value.ToString(), int.Parse(myJson["user_totalspts"].Value));
				}
				
				// This is the all-time board, so it sorts with SortGlobal, while the empty-page
				// path above sorts with SortSeason.
				Leaderboards.AllLeaderBoards.SendMessage("SortGlobal");
				
				LastSeasonPageChecked = 1;
			}
			else if(Request == "AddSeasonPoints")//Request
			{
				myJson = JSON.Parse(e.data.list[1].ToString().Substring(1, e.data.list[1].ToString().Length - 2));
				
				// Only the season points are stored on the local player. The total is read just
				// for the Steam upload below.
				CharacterData.Data.chara.Player_Rank_Points = int.Parse(myJson["user_seasonpts"].Value);
				
				if(UI_NEW_CONTROLLER.MyUI)
				    UI_NEW_CONTROLLER.MyUI.PlayerPoints.text = myJson["user_seasonpts"].Value;
				
				// Leaderboard uploads to Steam happen only on the Steam platform.
				if(MyGamePlatform == GamePlatforms.Steam)
				{
					// Two uploads are made from this reply: the season points and the all-time
					// total, each parsed separately.
					ZENRELORSteamLeaderboard.SteamLeaderboards.UploadPoints(int.Parse(myJson["user_seasonpts"].Value));
				
					ZENRELORSteamLeaderboard.SteamLeaderboards.UploadPointsGlobal(int.Parse(myJson["user_totalspts"].Value));
				}
				
				// The ranks are parsed after the uploads, so a missing rank field still leaves the
				// points stored and the uploads done.
				CharacterData.Data.chara.Player_Rank = int.Parse(myJson["user_seasonthesis"].Value);
				CharacterData.Data.chara.Player_World_Rank = int.Parse(myJson["user_alltimethesis"].Value);
			}
			else if(Request == "AddPlayerXP")//Request
			{
				myJson = JSON.Parse(e.data.list[1].ToString().Substring(1, e.data.list[1].ToString().Length - 2));
				
				// Experience is stored as text exactly as sent, before the level is examined.
				CharacterData.Data.chara.Player_XP = myJson["user_experience"].Value;
				
				// Levels are compared as text. For a stored "5" and a server "7", LevelGained
				// grows by 2.
				if(CharacterData.Data.chara.Player_Level != myJson["user_level"].Value)
				{
					// Levels gained are accumulated from the difference between the server level
					// and the stored level. This happens before the cap below is applied, so it
					// can count levels past 40.
					LevelGained += int.Parse(myJson["user_level"].Value) - int.Parse(CharacterData.Data.chara.Player_Level);
				}

				// The stored level is capped at 40. A server level of 42 is stored as "40".
				if(int.Parse(myJson["user_level"].Value) < 40)
				{
					CharacterData.Data.chara.Player_Level = myJson["user_level"].Value;
				}
				else
				{
					CharacterData.Data.chara.Player_Level = "40";
				}

				if(UI_NEW_CONTROLLER.MyUI)
				{
					// The bar is updated only with the menu controller present. The level label
					// below is not tied to the controller.
					float xpMax = float.Parse((string)myJson["xp_to_next_level"]);
					
					float xpCur = float.Parse(CharacterData.Data.chara.Player_XP);

					UI_NEW_CONTROLLER.MyUI.Exps.text = xpCur.ToString() + "/" + xpMax.ToString();
					
					// Here the maximum is cast from the float, so 999.9 becomes 999. RefreshPlayer
					// uses int.Parse for the same field.
					UI_NEW_CONTROLLER.MyUI.ExbBar.valueMax = (int)xpMax;
					
					UI_NEW_CONTROLLER.MyUI.ExbBar.valueCurrent = (int)xpCur;
				}
                // The label shows the stored, capped level, so a server level of 42 appears as 40.
                if(GameObject.Find("PlayerLevel"))
				    GameObject.Find("PlayerLevel").transform.FindChild("Text").GetComponent<Text>().text = CharacterData.Data.chara.Player_Level;
			}
			else if(Request == "AddCrystal")//Request
			{
				myJson = JSON.Parse(e.data.list[1].ToString().Substring(1, e.data.list[1].ToString().Length - 2));
				
				// Crystals and every material amount are replaced with the server's totals, not
				// added to.
				CharacterData.Data.chara.Crystals = int.Parse(myJson["pure_crystals"].Value);
				
				// The loop starts at 1, so MaterialNames[0] is not read from this reply. Each
				// field name is the material name in lower case, and MaterialAmmount must share
				// the index order of MaterialNames.
				for(int i = 1; i < CharacterData.Data.MaterialNames.Count; i++)
				{
					CharacterData.Data.MaterialAmmount[i] = int.Parse(myJson[CharacterData.Data.MaterialNames[i].ToLower()].Value);
				}
			}
			else if(Request == "GetSkillTree")//Request
			{
				myJson = JSON.Parse(e.data.list[1].ToString().Substring(1, e.data.list[1].ToString().Length - 2));

				// usedPoints sums points × cost over every skill and is subtracted from the
				// level's total further down.
				int usedPoints = 0;
				
				// Two skill points are granted per level. At level 10 the total is 20.
				SkillManagerV2.Skills.AvailablePointsText.text = (int.Parse(CharacterData.Data.chara.Player_Level) * 2).ToString();
				// The first text written is the full total of two per level, and CheckPointsLeft
				// is sent while the text still holds that value.
				SkillManagerV2.Skills.SendMessage("CheckPointsLeft");
				
				// FirstTimeReadingSkills is only read in this method. It chooses between replaying
				// points one at a time and setting each skill directly from the reply.
				if(FirstTimeReadingSkills)
				{
					bool tryAgain = false;
				
					List<int> AddTimes = new List<int>();
					
					for(int i = 0; i < SkillManagerV2.Skills.SkillsNames.Count; i++)
					{
						// First read: a point is added for each step from the locally assigned
						// count up to the server count.
						for(int j = SkillManagerV2.Skills.PointsAssigned[i]; j < int.Parse(myJson[SkillManagerV2.Skills.SkillsNames[i]].Value); j++)
						{
							// SendAddPointAt is called once per missing point, so a skill at 1
							// locally and 3 on the server receives two calls.
							SkillManagerV2.Skills.SendAddPointAt(i);
						}
						
						// If any skill still differs from the server after adding points, the
						// whole tree is reset and rebuilt below.
						if(SkillManagerV2.Skills.PointsAssigned[i] != int.Parse(myJson[SkillManagerV2.Skills.SkillsNames[i]].Value))
							tryAgain = true;
						
						// AddTimes keeps the count reached locally, not the server count, and that
						// is what gets replayed.
						AddTimes.Add(SkillManagerV2.Skills.PointsAssigned[i]);
						
						usedPoints += SkillManagerV2.Skills.PointsAssigned[i] * SkillManagerV2.Skills.PointsCost[i];
					}
				
					if(tryAgain)
					{
						// ResetSkills runs before the replay, so the delayed points start from an
						// empty tree.
						ResetSkills();
						
						for(int i = 0; i < AddTimes.Count; i++)
						{
							for(int j = 0; j < AddTimes[i]; j++)
							{
								// Delays are staggered by skill index. Skill 0 waits 0.01 s and
								// skill 3 waits 0.025 s, so points are added in skill order.
								float delay = .01f + i*.005f;
								
								// One coroutine is started per point, and all points of a given
								// skill share the same delay, so a skill with three points starts
								// three coroutines that fire together.
								StartCoroutine(AddSkillPointWithDelay(delay, SkillManagerV2.Skills.SkillsNames[i]));
							}
						}
					}
					
					// Points left are 2 per level minus the cost of assigned points. At level 10
					// with 3 points of cost 2 assigned, 20 − 6 = 14 remain.
					SkillManagerV2.Skills.AvailablePointsText.text = (int.Parse(CharacterData.Data.chara.Player_Level) * 2 - usedPoints).ToString();
				}
				else
				{
					// This level text is overwritten a few steps later by the remaining points, so
					// it is never the final value.
					SkillManagerV2.Skills.AvailablePointsText.text = CharacterData.Data.chara.Player_Level;				
				
					for(int i = 0; i < SkillManagerV2.Skills.SkillsNames.Count; i++)
					{
						// SetpointAt receives the server's count as text, keyed by skill name
						// rather than by index.
						SkillManagerV2.Skills.SetpointAt(SkillManagerV2.Skills.SkillsNames[i], myJson[SkillManagerV2.Skills.SkillsNames[i]].Value);
						
						usedPoints += SkillManagerV2.Skills.PointsAssigned[i] * SkillManagerV2.Skills.PointsCost[i];
					}
				
					SkillManagerV2.Skills.AvailablePointsText.text = (int.Parse(CharacterData.Data.chara.Player_Level) * 2 - usedPoints).ToString();
				}

				// The remaining-points widgets are shown only when the text is not exactly "0".
				if(SkillManagerV2.Skills.AvailablePointsText.text != "0")
				{
					// Text of exactly "0" hides all three remaining-points widgets. Any other
					// text, including a negative count, shows them with that text.
					SkillManagerV2.Skills.RemainingPointsText.gameObject.SetActive(true);
					SkillManagerV2.Skills.ImageTextRemaining.SetActive(true);
					SkillManagerV2.Skills.RemainingPointsTextDesc.SetActive(true);
					
					SkillManagerV2.Skills.RemainingPointsText.text = SkillManagerV2.Skills.AvailablePointsText.text;
				}
				else
				{
					SkillManagerV2.Skills.ImageTextRemaining.SetActive(false);
					SkillManagerV2.Skills.RemainingPointsTextDesc.SetActive(false);
					SkillManagerV2.Skills.RemainingPointsText.gameObject.SetActive(false);
					
					SkillManagerV2.Skills.RemainingPointsText.text = string.Empty;
				}
			}
			else if(Request == "AddSkill")//Request
			{
				// AddSkill replies carry no skill name. They are matched first-in first-out
				// against SkillAdds, so each reply consumes one entry.
				string skillName = SkillAdds[0];
				
				// SkillAdds[0] throws when the list is empty. The catch logs it and the reply then
				// changes nothing in the tree.
				SkillAdds.RemoveAt(0);
				
				// IndexOf gives -1 for a name missing from SkillsNames, and that -1 is passed on
				// as the index.
				SkillManagerV2.Skills.SendAddPointAt(SkillManagerV2.Skills.SkillsNames.IndexOf(skillName));				
			}
			else if(Request == "ResetSkillTree")//Request
			{
				// Reset replies carry nothing that is read. The local tree is reset when the reply
				// arrives.
				SkillManagerV2.Skills.SendResetSkills();				
			}
			else if(Request == "GetBaseValues")//Request
			{
				myJson = JSON.Parse(e.data.list[1].ToString().Substring(1, e.data.list[1].ToString().Length - 2));

				// float.Parse uses the current culture, so text such as "1.5" can be read
				// differently where the decimal separator is a comma. The profile effects further
				// down use the invariant culture instead.
				LootV2.TheLootSystem.BaseAttack = float.Parse(myJson["base_attack_value"].Value);
				LootV2.TheLootSystem.BaseEnergy = float.Parse(myJson["base_energy_value"].Value);
				LootV2.TheLootSystem.BaseHealth = float.Parse(myJson["base_health_value"].Value);
				
				// List order is the difficulty index: easy, normal, hard, insane, legendary.
				CharacterData.Data.DifficultyMods = new List<float>();
				
				CharacterData.Data.DifficultyMods.Add(float.Parse(myJson["easy_difficulty_modifier"].Value));
				CharacterData.Data.DifficultyMods.Add(float.Parse(myJson["normal_difficulty_modifier"].Value));
				CharacterData.Data.DifficultyMods.Add(float.Parse(myJson["hard_difficulty_modifier"].Value));
				CharacterData.Data.DifficultyMods.Add(float.Parse(myJson["insane_difficulty_modifier"].Value));
				CharacterData.Data.DifficultyMods.Add(float.Parse(myJson["legendary_difficulty_modifier"].Value));
				
				// List order is the rarity index used everywhere below: common 0, rare 1, unique
				// 2, legendary 3.
				LootV2.TheLootSystem.RarityMods = new List<float>();
				
				LootV2.TheLootSystem.RarityMods.Add(float.Parse(myJson["common_rarity_modifier"].Value));
				LootV2.TheLootSystem.RarityMods.Add(float.Parse(myJson["rare_rarity_modifier"].Value));
				LootV2.TheLootSystem.RarityMods.Add(float.Parse(myJson["unique_rarity_modifier"].Value));
				LootV2.TheLootSystem.RarityMods.Add(float.Parse(myJson["legendary_rarity_modifier"].Value));

				// Base values have to be known before the item list arrives, because the stat
				// formulas depend on them.
				RefreshAvailableItemList();
			}
			else if(Request == "GetDroppableItemList")//Request
			{				
				// Each element is one catalogue item. Every item goes into the item table, and
				// only those marked droppable also become loot candidates.
				string[] Returned = e.data.list[1].ToString().Substring(1, e.data.list[1].ToString().Length - 2).Split(separators, StringSplitOptions.None);

				for(int i = 0; i < Returned.Length; i++)
				{
					if(i == 0)
					{
						if(Returned[i][Returned[i].Length -1] != '}')
							myJson = JSON.Parse(Returned[i] + "}");
						else
							myJson = JSON.Parse(Returned[i]);
					}
					else if(i == Returned.Length - 1)
					{
						myJson = JSON.Parse("{" + Returned[Returned.Length -1]);
					}
					else
					{
						myJson = JSON.Parse("{" + Returned[i] + "}");
					}

					// A fresh Item is built per element, so fields not set for its type keep their
					// defaults of 0 or null.
					LootV2.Item newItem =  new LootV2.Item();

					newItem.ItemsName = myJson["item_name"].Value;				

					// Types other than the four handled here, such as Gem, keep a null ItemBaseId.
					// RetName therefore cannot find them in the item table and falls back to the
					// droppable list.
					if(myJson["item_type"].Value == "Weapon")
					{
						newItem.ItemsDamageMod = float.Parse(myJson["item_primary"].Value);				
						newItem.ItemsFirerate = float.Parse(myJson["item_rate"].Value);				
						newItem.ItemsEnergy = float.Parse(myJson["item_energy"].Value);				
						newItem.ItemBaseId = myJson["item_baseid"].Value;
					}
					else if(myJson["item_type"].Value == "Armor_Head")
					{
						newItem.ItemsDefenseMod = float.Parse(myJson["item_primary"].Value);
						newItem.ItemBaseId = myJson["item_baseid"].Value;
					}
					else if(myJson["item_type"].Value == "Armor_Body" || myJson["item_type"].Value == "Armor_Body_Heavy")
					{
						newItem.ItemsDefenseMod = float.Parse(myJson["item_primary"].Value);				
						newItem.ItemsHealthMod = float.Parse(myJson["item_secondary"].Value);				
						newItem.ItemsFirerate = float.Parse(myJson["item_rate"].Value);				
						newItem.ItemsEnergy = float.Parse(myJson["item_energy"].Value);				
						newItem.ItemBaseId = myJson["item_baseid"].Value;
					}
					else if(myJson["item_type"].Value == "OffHandItem")
					{
						newItem.ItemsDamageMod = float.Parse(myJson["item_primary"].Value);				
						newItem.ItemsFirerate = float.Parse(myJson["item_rate"].Value);				
						newItem.ItemsEnergy = float.Parse(myJson["item_energy"].Value);
						newItem.OtherMode = float.Parse(myJson["item_secondary"].Value);

						newItem.ItemBaseId = myJson["item_baseid"].Value;
					}
					
					// Every item type needs item_weight. A missing value makes int.Parse throw and
					// ends the whole reply.
					newItem.ItemsWeight = int.Parse(myJson["item_weight"].Value);
					
					// AddItem replaces an entry with the same name, so a repeated catalogue reply
					// refreshes items instead of duplicating them.
					LootV2.TheLootSystem.AddItem(newItem);

					// A weapon name is recorded only once, together with its weight as the drop
					// rate.
					if(myJson["item_type"].Value.ToLower() == "weapon" && !LootV2.TheLootSystem.WeaponsItemsNames.Contains(myJson["item_name"].Value))
					{
						// The lower-case check matches "Weapon" in any casing, while the stat
						// branch above matched only the exact text "Weapon".
						LootV2.TheLootSystem.WeaponsItemsNames.Add(myJson["item_name"].Value);
						
						LootV2.TheLootSystem.WeaponsItemsRates.Add(float.Parse(myJson["item_weight"].Value));
					}

					if(myJson["item_craftable"].Value.Trim().ToLower() == "true")
					{
						// RecipeNames is appended without a duplicate check, so each catalogue
						// reply adds every craftable name again.
						CharacterData.Data.RecipeNames.Add(myJson["item_name"].Value);
				
						List<int> Crafts = new List<int>();
				
						// The recipe cost list is pure crystals first, then materials in
						// MaterialNames order from index 1.
						Crafts.Add(int.Parse(myJson["pure_crystals"].Value));
				
						// The cost list has MaterialNames.Count entries: crystals at 0, then one
						// per material from index 1.
						for(int j = 1; j < CharacterData.Data.MaterialNames.Count; j++)
						{
							Crafts.Add(int.Parse(myJson[CharacterData.Data.MaterialNames[j].ToLower()].Value));
						}
						
						CharacterData.Data.AddRecipe(myJson["item_name"].Value, myJson["item_baseid"].Value, Crafts, myJson["item_type"].Value, myJson["item_craftlevel"].Value);
					}

					// Both branches add the item the same way, so boss_dropable does not change
					// the result here.
					if(myJson["boss_dropable"].Value.Trim().ToLower() == "false")
					{
						// droppable must be exactly "true", with no trimming or lower-casing,
						// unlike boss_dropable and item_craftable.
						if(myJson["droppable"].Value == "true")
							LootV2.TheLootSystem.AddItem(myJson["item_name"].Value, myJson["item_rarity"].Value, myJson["item_type"].Value, myJson["icon_name"].Value,  myJson["item_baseid"].Value, 0, 0, 0);
					}
					else
					{
						if(myJson["droppable"].Value == "true")
							LootV2.TheLootSystem.AddItem(myJson["item_name"].Value, myJson["item_rarity"].Value, myJson["item_type"].Value, myJson["icon_name"].Value,  myJson["item_baseid"].Value, 0, 0, 0);
					}
				}

				// ShowRecipes is sent once, after the whole catalogue has been read.
				CharacterData.Data.SendMessage("ShowRecipes");

				//Get Inventory
				if(CharacterData.Data.Inv_Items.Item_Name.Count == 0)
				{
					// The inventory is requested only when no item is held yet, which makes this
					// the startup step after the catalogue. The request is an array of the request
					// name, the player name and the password, queued through AddJsonToSend.
					JSONObject JObj = new JSONObject(JSONObject.Type.ARRAY);

					if(Loading.LoadingScreen)
                        Loading.LoadingScreen.PutCertainLoadingText("Getting Inventory", Color.white);
	
					JObj.Add("RefreshItems");
			
					JObj.Add(CharacterData.Data.chara.Player_Name);
				
					JObj.Add(CharacterData.Data.chara.Player_Password);

					AddJsonToSend(JObj);
				}
			}
			else if(Request == "RefreshItems" || Request == "CreateItem" || Request == "PickItem" || Request == "ChangeItemPrim" || Request == "ChangeItemSec" || Request == "ChangeItemSlotNr" || Request == "ChangeItemLevel" || Request == "CraftItem" || Request == "ChangeItemAbilityMultiplier" || Request == "ChangeItemSpecialAbility")//Request
			{
				// All these requests reply with item rows in the same layout, so one branch
				// handles them. The request name only changes which side effects run for each row.
				string[] Returned = e.data.list[1].ToString().Substring(1, e.data.list[1].ToString().Length - 2).Split(separators, StringSplitOptions.None);

				for(int i = 0; i < Returned.Length; i++)
				{
					if(i == 0)
					{
						if(Returned[i][Returned[i].Length -1] != '}')
							myJson = JSON.Parse(Returned[i] + "}");
						else
							myJson = JSON.Parse(Returned[i]);
					}
					else if(i == Returned.Length - 1)
					{
						myJson = JSON.Parse("{" + Returned[Returned.Length -1]);
					}
					else
					{
						myJson = JSON.Parse("{" + Returned[i] + "}");
					}

					// The display name comes from the catalogue by base id, and falls back to the
					// reply's item_name when the catalogue has none.
					string ItName = LootV2.TheLootSystem.RetName(myJson["item_baseid"].Value);

					if(ItName == string.Empty)
						ItName = myJson["item_name"].Value;
					
					// Items already held are matched by unique id and handled in the update
					// branches below. Only new ids are appended.
					if(!CharacterData.Data.Inv_Items.Item_Unigue_ID.Contains(myJson["item_id"].Value))
					{
						// PickItem replies are matched in order: the main reward flag first, then
						// the second reward flag, then the gem queue. One reply fills at most one
						// of these.
						if(Request == "PickItem" && RewardPickUp)
						{
							// FinalReward keeps the base id, and RetIcon turns that id into the
							// sprite shown on the results screen.
							FinalReward = myJson["item_baseid"].Value;
							
							if(PointSystem.Points)
							{
								// GameType "2" shows the reward in the PvP results screen. Any
								// other game type uses the dungeon results screen.
								if(PhotonNetwork.room != null && PhotonNetwork.room.customProperties["GameType"].ToString() == "2")
								{
									PointSystem.Points.FinalUIPvp.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARD").FindChild("Image").GetComponent<Image>().sprite = CharacterData.Data.RetIcon(ZENRELORSockets.FinalReward);
									PointSystem.Points.FinalUIPvp.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARD").FindChild("Image").GetComponent<Image>().color = new Color(1, 1, 1, 1);
								}
								else
									PointSystem.Points.FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARD").FindChild("Image").GetComponent<Image>().sprite = CharacterData.Data.RetIcon(FinalReward);
							}

							// Clearing the flag means the next PickItem reply is tried against the
							// second reward and then the gem queue.
							RewardPickUp = false;
						}
						else if(Request == "PickItem" && SecRewardPickUp)
						{
							secFinalReward = myJson["item_baseid"].Value;
							
							if(PointSystem.Points)
							{
								PointSystem.Points.FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARDSECOND").FindChild("Image").GetComponent<Image>().color = new Color(1, 1, 1, 1);
								PointSystem.Points.FinalUIDungeon.transform.FindChild("Infos").FindChild("MenuProfiles").FindChild("REWARDSECOND").FindChild("Image").GetComponent<Image>().sprite = CharacterData.Data.RetIcon(secFinalReward);
							}
							
							SecRewardPickUp = false;
						}
						else if(Request == "PickItem" && GemReward && GemsRewardsName.Count > 0 && GemsRewardsName[0] == ItName)
						{
							// A gem reply is taken only if its name equals the front of
							// GemsRewardsName. A different name falls through to the pickup window
							// test below.
							GemsRewardsName.RemoveAt(0);
							
							if(GemsRewardsName.Count == 0)
								GemReward = false;
							
							// Value and base id are kept in lists in the order the gems arrive.
							GemsRewardsValue.Add(myJson["item_primary"].Value);
							
							GemsRewardsTypeOfGem.Add(myJson["item_baseid"].Value);
							
							// Each gem gets its own result button under the purify results, joined
							// to that parent's toggle group so only one is toggled at a time.
							GameObject resultButton = (GameObject)Instantiate(Resources.Load("INV_Button_Cratf_Result"));
						
							RewardPurifiesButtons.Add(resultButton);
						
							resultButton.GetComponent<CraftResultButton>().isPurifiy = true;
						
							resultButton.transform.SetParent(Inventory.MyItemInventory.PurifyResults.purifiesParent, false);
						
							resultButton.GetComponent<Toggle>().group = resultButton.transform.parent.GetComponent<ToggleGroup>();
						
							resultButton.GetComponent<CraftResultButton>().Icon = CharacterData.Data.RetIcon(myJson["item_baseid"].Value);
						
							resultButton.GetComponent<CraftResultButton>().CraftName = ItName;
						
							resultButton.GetComponent<CraftResultButton>().CraftPrimary = "+ " + myJson["item_primary"].Value + "% " + Inventory.MyItemInventory.AttributeChange(CharacterData.Data.gameObject.GetComponent<CrystalsStats>().RetStat(myJson["item_baseid"].Value));
						
							resultButton.GetComponent<CraftResultButton>().CraftSecondary = string.Empty;
						
							resultButton.transform.FindChild("Image").FindChild("ImageIcon").GetComponent<Image>().sprite = CharacterData.Data.RetIcon(myJson["item_baseid"].Value);
						
							resultButton.transform.FindChild("Name").GetComponent<Text>().text = ItName;
						
							resultButton.transform.FindChild("RARITY").GetComponent<Image>().color = RetRarity(myJson["item_rarity"].Value);
						
							if(Inventory.MyItemInventory)
							{
								// The inventory lists are indexed by rarity bucket, then type,
								// then position. Gems from a purify go into the Purifies bucket
								// under Item.
								Inventory.MyItemInventory.ItemsUniqueIds[(int)Buttons_Rarity.Purifies][(int)Buttons_Types.Item].Add(myJson["item_id"].Value);
							
								Inventory.MyItemInventory.ItemsBaseIds[(int)Buttons_Rarity.Purifies][(int)Buttons_Types.Item].Add(myJson["item_baseid"].Value);
							
								Inventory.MyItemInventory.ItemsName[(int)Buttons_Rarity.Purifies][(int)Buttons_Types.Item].Add(LootV2.TheLootSystem.RetName(myJson["item_baseid"].Value));
							
								Inventory.MyItemInventory.ItemsIconName[(int)Buttons_Rarity.Purifies][(int)Buttons_Types.Item].Add(CharacterData.Data.RetIcon(myJson["item_baseid"].Value).name);
							
								// The new inventory button is named by its position in its bucket
								// list, counted before it is added, and it starts hidden.
								GameObject temp = (GameObject) Instantiate(Inventory.MyItemInventory.Button_inv);
							
								temp.GetComponent<Inv_ButtonsScript>().Inv = GetComponent<Inventory>();
							
								temp.GetComponent<Toggle>().group = Inventory.MyItemInventory.ParentInvList.GetComponent<ToggleGroup>();
							
								// A button's name is its index in its list. The delete handler
								// renumbers the names after a removal.
								temp.name = Inventory.MyItemInventory.AllButtons[(int)Buttons_Rarity.Purifies][(int)Buttons_Types.Item].Count.ToString();
							
								temp.transform.SetParent(Inventory.MyItemInventory.ParentInvList.transform, false);
							
								Inventory.MyItemInventory.AllButtons[(int)Buttons_Rarity.Purifies][(int)Buttons_Types.Item].Add(temp);
							
								temp.SetActive(false);
							
								temp.transform.SetParent(Inventory.MyItemInventory.ParentInvList.transform, false);
								
								GameObject temp2 = (GameObject) Instantiate(Inventory.MyItemInventory.Button_crystal);
							
								Inventory.MyItemInventory._CrystalsButtons.Add(temp2);
							
								// The name uses the counter before the increment: with a counter
								// of 4, the button is named C4 and the counter becomes 5.
								temp2.name = "C" + Inventory.MyItemInventory.Crystals;
							
								// The crystal button counter only increases, so "C" names are
								// never reused.
								Inventory.MyItemInventory.Crystals++;

								temp2.GetComponent<Toggle>().group = Inventory.MyItemInventory.CrystalContainer.transform.parent.GetComponent<ToggleGroup>();
							
								temp2.transform.SetParent(Inventory.MyItemInventory.CrystalContainer.transform, false);
							
								temp2.GetComponent<Inv_ButtonsScript>().Inv = GetComponent<Inventory>();
							
								temp2.transform.FindChild("Image").FindChild("ImageIcon").GetComponent<Image>().sprite = CharacterData.Data.RetIcon(myJson["item_baseid"].Value);
							}
						}
						else if(GetComponent<PickUpWindow>() && PhotonNetwork.room!=null)
						{
							// This rarity scale runs from 1 for common to 4 for legendary. The
							// stat formulas elsewhere use 0 to 3.
							int rarity = 1;
							
							// Rarity text other than the three checked, including Common, stays at
							// 1.
							if(myJson["item_rarity"].Value == "Rare")
							{
								rarity = 2;
							}
							else if(myJson["item_rarity"].Value == "Unique")
							{
								rarity = 3;
							}
							else if(myJson["item_rarity"].Value == "Legendary")
							{
								rarity = 4;
							}
							
							// The pickup window is used only inside a Photon room, and only when
							// the row was not taken as a reward or gem.
							GetComponent<PickUpWindow>().AddItemShow(ItName, rarity, myJson["item_baseid"].Value);
						}
						
						// Craft handling runs after the reward checks, so a crafted item also gets
						// the general inventory append further down.
						if(Request == "CraftItem")
						{
							// CraftName is consumed only when its front entry matches this item's
							// name.
							if(CraftName[0] == myJson["item_name"])
							{
								CraftName.RemoveAt(0);
							}

							if(UI_NEW_CONTROLLER.MyUI)
							{
								// Head and body armour share the extra-stat and rarity steps, and
								// the stat formulas then split by type.
								if(myJson["item_type"].Value == "Armor_Head" || myJson["item_type"].Value == "Armor_Body" || myJson["item_type"].Value == "Armor_Body_Heavy")
								{
									Sprite craftedIcon = CharacterData.Data.RetIcon(myJson["item_baseid"].Value);
									string Name = string.Empty;
									string R1 = string.Empty;
									string R2 = string.Empty;
									string R3 = string.Empty;
								
									// An extra stat starting with "-" is empty. Otherwise its
									// first three characters are the attribute code and the rest
									// is the percentage.
									if(myJson["item_xtrastat1"].Value[0].ToString() != "-")
									{
										// For an extra stat of ABC25, the text becomes
										// AttributeChange("ABC") followed by ":+25%".
										Name = AttributeChange(myJson["item_xtrastat1"].Value.Substring(0, 3)) + ":+" + myJson["item_xtrastat1"].Value.Substring(3) + "%";
									}
								
									if(myJson["item_xtrastat2"].Value[0].ToString() != "-")
									{
										R1 = AttributeChange(myJson["item_xtrastat2"].Value.Substring(0, 3)) + ":+" + myJson["item_xtrastat2"].Value.Substring(3) + "%";
									}
								
									if(myJson["item_xtrastat3"].Value[0].ToString() != "-")
									{
										R2 = AttributeChange(myJson["item_xtrastat3"].Value.Substring(0, 3)) + ":+" + myJson["item_xtrastat3"].Value.Substring(3) + "%";
									}
								
									if(myJson["item_xtrastat4"].Value[0].ToString() != "-")
									{
										R3 = AttributeChange(myJson["item_xtrastat4"].Value.Substring(0, 3)) + ":+" + myJson["item_xtrastat4"].Value.Substring(3) + "%";
									}
								
									// Any rarity text not listed stays at index 0, the common
									// modifier.
									int indexRarity = 0;
								
									if(myJson["item_rarity"].Value == "Rare")
									{
										indexRarity = 1;
									}
									else if(myJson["item_rarity"].Value == "Unique")
									{
										indexRarity = 2;
									}
									else if(myJson["item_rarity"].Value == "Legendary")
									{
										indexRarity = 3;
									}
									
									float CraftedBase1 = 0;
									float CraftedBase2 = 0;
									float CraftedBase3 = 0;
									
									// Pickup level drives the level term of the formulas.
									// int.Parse throws on a missing value and ends the craft
									// display for this row.
									int pickUpLvl = int.Parse(myJson["item_pickuplvl"].Value);
									int ItemLvl = int.Parse(myJson["item_level"].Value);
								
									// RetItem returns null for a name missing from the item table,
									// and the formulas below then throw on the first field access.
									LootV2.Item foundItem = LootV2.TheLootSystem.RetItem(myJson["item_name"].Value);
								
									if(myJson["item_type"].Value == "Armor_Body" || myJson["item_type"].Value == "Armor_Body_Heavy")
								    {
										// Defense is rarity modifier × defense mod × item_primary.
										// With 1.5, 10 and 2 it is 30 before rounding.
										CraftedBase1 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsDefenseMod);
         								
										float primary = float.Parse(myJson["item_primary"].Value);
         								
										CraftedBase1 *= primary;
         								
										// Body health is rarity × health mod × (pickup level² +
										// base health) × secondary. With 1.5, 2, level 5, base 100
										// and secondary 1, that is 1.5 × 2 × 125 = 375.
										CraftedBase2 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsHealthMod * ((1) * Mathf.Pow(pickUpLvl, 2) + LootV2.TheLootSystem.BaseHealth));
         								
										float Secondary = float.Parse(myJson["item_secondary"].Value);
         								
										CraftedBase2 *= Secondary;

         								// Energy uses 0.8 × pickup level². At level 5 that is 20 +
         								// base energy.
         								CraftedBase3 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsEnergy * ((0.8f) * Mathf.Pow(pickUpLvl, 2) + LootV2.TheLootSystem.BaseEnergy));
         								
										float Energy = float.Parse(myJson["item_energy"].Value);
         								
										CraftedBase3 *= Energy;

									}
									else if(myJson["item_type"].Value == "Armor_Head")
									{
										CraftedBase1 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsDefenseMod);
         								
										float primary = float.Parse(myJson["item_primary"].Value);
         								
										CraftedBase1 *= primary;
									}
									
									// Mathf.Round sends halves to the even neighbour, so 2.5
									// becomes 2 and 3.5 becomes 4.
									CraftedBase1 = Mathf.Round(CraftedBase1);
                                        
									CraftedBase2 = Mathf.Round(CraftedBase2);
             						
									CraftedBase3 = Mathf.Round(CraftedBase3);
									
									if(myJson["item_type"].Value == "Armor_Body" || myJson["item_type"].Value == "Armor_Body_Heavy"){
										// When crafting several items, every result is queued for
										// the results list. Only the first result opens the detail
										// view.
										if(isMultipleCrafting)
										{
											// The Craft lists are parallel, with one entry per
											// queued result in each. That is why the button fields
											// below read the newest entry with Count - 1.
											CraftIcons.Add(craftedIcon);
											CraftNames.Add(ItName);
											CraftPrimaries.Add("Defense:" + CraftedBase1);
											CraftSecondaries.Add("Health:" + CraftedBase2);
											CraftStats1.Add("Energy:" + CraftedBase3);
											CraftStats2.Add(string.Empty);
											CraftStats3.Add(Name);
											CraftStats4.Add(R1);
											CraftStats5.Add(R2);
											CraftStats6.Add(R3);
											CraftSlots.Add(myJson["item_totalslots"].Value);
											CraftRarities.Add(myJson["item_rarity"].Value);
											CraftTypes.Add(myJson["item_type"].Value);
											CraftBaseIds.Add(myJson["item_baseid"].Value);
											CraftSkillSlots.Add(myJson["item_rate"].Value);

											GameObject resultButton = (GameObject)Instantiate(Resources.Load("INV_Button_Cratf_Result"));

											CraftButtons.Add(resultButton);

											// The button goes under
											// Craftedbuttons/Items_INV_Parent of the craft window
											// and joins that parent's toggle group.
											resultButton.transform.SetParent(CraftManager.CarftMan.MyCraft.transform.FindChild("Craftedbuttons").FindChild("Items_INV_Parent"), false);
												
											resultButton.GetComponent<Toggle>().group = resultButton.transform.parent.GetComponent<ToggleGroup>();
												
											resultButton.transform.FindChild("Image").FindChild("ImageIcon").GetComponent<Image>().sprite = craftedIcon;
												
											resultButton.transform.FindChild("Name").GetComponent<Text>().text = ItName;
												
											resultButton.transform.FindChild("RARITY").GetComponent<Image>().color = RetRarity(CraftRarities[CraftRarities.Count - 1]);
												
											resultButton.GetComponent<CraftResultButton>().isCraft = true;
												
											resultButton.GetComponent<CraftResultButton>().Icon = craftedIcon;
												
											resultButton.GetComponent<CraftResultButton>().CraftName = ItName;
												
											resultButton.GetComponent<CraftResultButton>().CraftPrimary = CraftPrimaries[CraftPrimaries.Count - 1];
												
											resultButton.GetComponent<CraftResultButton>().CraftSecondary = CraftSecondaries[CraftSecondaries.Count - 1];
												
											resultButton.GetComponent<CraftResultButton>().CraftStat1 = CraftStats1[CraftStats1.Count - 1];
												
											resultButton.GetComponent<CraftResultButton>().CraftStat2 = CraftStats2[CraftStats2.Count - 1];
												
											resultButton.GetComponent<CraftResultButton>().CraftStat3 = CraftStats3[CraftStats3.Count - 1];
												
											resultButton.GetComponent<CraftResultButton>().CraftStat4 = CraftStats4[CraftStats4.Count - 1];
												
											resultButton.GetComponent<CraftResultButton>().CraftStat5 = CraftStats5[CraftStats5.Count - 1];
												
											resultButton.GetComponent<CraftResultButton>().CraftStat6 = CraftStats6[CraftStats6.Count - 1];
												
											resultButton.GetComponent<CraftResultButton>().CraftSlots = CraftSlots[CraftSlots.Count - 1];
												
											resultButton.GetComponent<CraftResultButton>().CraftRarity = CraftRarities[CraftRarities.Count - 1];
												
											resultButton.GetComponent<CraftResultButton>().CraftType = CraftTypes[CraftTypes.Count - 1];
												
											resultButton.GetComponent<CraftResultButton>().CraftBaseId = CraftBaseIds[CraftBaseIds.Count - 1];

											resultButton.GetComponent<CraftResultButton>().CraftSkillSlot = CraftSkillSlots[CraftSkillSlots.Count - 1];

											// Only the first queued result opens the detail view.
											// Later results only add buttons.
											if(CraftIcons.Count == 1)
											{
                                                UI_NEW_CONTROLLER.MyUI.CraftWindow.GetComponent<CraftManager>().MyCraft.ShowCraftedItem(craftedIcon, ItName, "Defense:" + CraftedBase1, "Health:" + CraftedBase2, "Energy:" + CraftedBase3, string.Empty, Name, R1, R2, R3, int.Parse(myJson["item_totalslots"].Value), myJson["item_rarity"].Value, myJson["item_type"].Value, myJson["item_baseid"].Value, myJson["item_rate"].Value);
											}
										}
										else
										{
											// A single craft fills the button with defense only,
											// while the detail view shown below also receives
											// health and energy.
											GameObject resultButton = (GameObject)Instantiate(Resources.Load("INV_Button_Cratf_Result"));
											
											CraftButtons.Add(resultButton);

											resultButton.transform.SetParent(CraftManager.CarftMan.MyCraft.transform.FindChild("Craftedbuttons").FindChild("Items_INV_Parent"), false);
												
											resultButton.GetComponent<Toggle>().group = resultButton.transform.parent.GetComponent<ToggleGroup>();
												
											resultButton.transform.FindChild("Image").FindChild("ImageIcon").GetComponent<Image>().sprite = craftedIcon;
												
											resultButton.transform.FindChild("Name").GetComponent<Text>().text = ItName;
												
											resultButton.transform.FindChild("RARITY").GetComponent<Image>().color = RetRarity(myJson["item_rarity"].Value);
												
											resultButton.GetComponent<CraftResultButton>().isCraft = true;
												
											resultButton.GetComponent<CraftResultButton>().Icon = craftedIcon;
												
											resultButton.GetComponent<CraftResultButton>().CraftName = ItName;
												
											resultButton.GetComponent<CraftResultButton>().CraftPrimary = "Defense:" + CraftedBase1;
												
											resultButton.GetComponent<CraftResultButton>().CraftSecondary = string.Empty;
												
											resultButton.GetComponent<CraftResultButton>().CraftStat1 = string.Empty;
												
											resultButton.GetComponent<CraftResultButton>().CraftStat2 = string.Empty;
												
											resultButton.GetComponent<CraftResultButton>().CraftStat3 = Name;
												
											resultButton.GetComponent<CraftResultButton>().CraftStat4 = R1;
												
											resultButton.GetComponent<CraftResultButton>().CraftStat5 = R2;
												
											resultButton.GetComponent<CraftResultButton>().CraftStat6 = R3;
												
											resultButton.GetComponent<CraftResultButton>().CraftSlots = myJson["item_totalslots"].Value;
												
											resultButton.GetComponent<CraftResultButton>().CraftRarity = myJson["item_rarity"].Value;
												
											resultButton.GetComponent<CraftResultButton>().CraftType = myJson["item_type"].Value;
												
											resultButton.GetComponent<CraftResultButton>().CraftBaseId = myJson["item_baseid"].Value;

											resultButton.GetComponent<CraftResultButton>().CraftSkillSlot = myJson["item_rate"].Value;

                                            UI_NEW_CONTROLLER.MyUI.CraftWindow.GetComponent<CraftManager>().MyCraft.ShowCraftedItem(craftedIcon, ItName, "Defense:" + CraftedBase1, "Health:" + CraftedBase2, "Energy:" + CraftedBase3, string.Empty, Name, R1, R2, R3, int.Parse(myJson["item_totalslots"].Value), myJson["item_rarity"].Value, myJson["item_type"].Value, myJson["item_baseid"].Value, myJson["item_rate"].Value);
										}
									}
									else
									{
										// Head armour shows defense only. Secondary, energy and
										// skill slot are left empty.
										if(isMultipleCrafting)
										{
											CraftIcons.Add(craftedIcon);
											CraftNames.Add(ItName);
											CraftPrimaries.Add("Defense:" + CraftedBase1);
											CraftSecondaries.Add(string.Empty);
											CraftStats1.Add(string.Empty);
											CraftStats2.Add(string.Empty);
											CraftStats3.Add(Name);
											CraftStats4.Add(R1);
											CraftStats5.Add(R2);
											CraftStats6.Add(R3);
											CraftSlots.Add(myJson["item_totalslots"].Value);
											CraftRarities.Add(myJson["item_rarity"].Value);
											CraftTypes.Add(myJson["item_type"].Value);
											CraftBaseIds.Add(myJson["item_baseid"].Value);
											CraftSkillSlots.Add(string.Empty);

											GameObject resultButton = (GameObject)Instantiate(Resources.Load("INV_Button_Cratf_Result"));

											CraftButtons.Add(resultButton);

											resultButton.transform.SetParent(CraftManager.CarftMan.MyCraft.transform.FindChild("Craftedbuttons").FindChild("Items_INV_Parent"), false);
												
											resultButton.GetComponent<Toggle>().group = resultButton.transform.parent.GetComponent<ToggleGroup>();
												
											resultButton.transform.FindChild("Image").FindChild("ImageIcon").GetComponent<Image>().sprite = craftedIcon;
												
											resultButton.transform.FindChild("Name").GetComponent<Text>().text = ItName;
												
											resultButton.transform.FindChild("RARITY").GetComponent<Image>().color = RetRarity(CraftRarities[CraftRarities.Count - 1]);
												
											resultButton.GetComponent<CraftResultButton>().isCraft = true;
												
											resultButton.GetComponent<CraftResultButton>().Icon = craftedIcon;
												
											resultButton.GetComponent<CraftResultButton>().CraftName = ItName;
												
											resultButton.GetComponent<CraftResultButton>().CraftPrimary = CraftPrimaries[CraftPrimaries.Count - 1];
												
											resultButton.GetComponent<CraftResultButton>().CraftSecondary = CraftSecondaries[CraftSecondaries.Count - 1];
												
											resultButton.GetComponent<CraftResultButton>().CraftStat1 = CraftStats1[CraftStats1.Count - 1];
												
											resultButton.GetComponent<CraftResultButton>().CraftStat2 = CraftStats2[CraftStats2.Count - 1];
												
											resultButton.GetComponent<CraftResultButton>().CraftStat3 = CraftStats3[CraftStats3.Count - 1];
												
											resultButton.GetComponent<CraftResultButton>().CraftStat4 = CraftStats4[CraftStats4.Count - 1];
												
											resultButton.GetComponent<CraftResultButton>().CraftStat5 = CraftStats5[CraftStats5.Count - 1];
												
											resultButton.GetComponent<CraftResultButton>().CraftStat6 = CraftStats6[CraftStats6.Count - 1];
												
											resultButton.GetComponent<CraftResultButton>().CraftSlots = CraftSlots[CraftSlots.Count - 1];
												
											resultButton.GetComponent<CraftResultButton>().CraftRarity = CraftRarities[CraftRarities.Count - 1];
												
											resultButton.GetComponent<CraftResultButton>().CraftType = CraftTypes[CraftTypes.Count - 1];
												
											resultButton.GetComponent<CraftResultButton>().CraftBaseId = CraftBaseIds[CraftBaseIds.Count - 1];

											if(CraftIcons.Count == 1)
											{
                                                UI_NEW_CONTROLLER.MyUI.CraftWindow.GetComponent<CraftManager>().MyCraft.ShowCraftedItem(craftedIcon, ItName, "Defense:" + CraftedBase1, string.Empty, string.Empty, string.Empty, Name, R1, R2, R3, int.Parse(myJson["item_totalslots"].Value), myJson["item_rarity"].Value, myJson["item_type"].Value, myJson["item_baseid"].Value, string.Empty);
											}
										}
										else
										{
											GameObject resultButton = (GameObject)Instantiate(Resources.Load("INV_Button_Cratf_Result"));
											
											CraftButtons.Add(resultButton);

											resultButton.transform.SetParent(CraftManager.CarftMan.MyCraft.transform.FindChild("Craftedbuttons").FindChild("Items_INV_Parent"), false);
												
											resultButton.GetComponent<Toggle>().group = resultButton.transform.parent.GetComponent<ToggleGroup>();
												
											resultButton.transform.FindChild("Image").FindChild("ImageIcon").GetComponent<Image>().sprite = craftedIcon;
												
											resultButton.transform.FindChild("Name").GetComponent<Text>().text = ItName;
												
											resultButton.transform.FindChild("RARITY").GetComponent<Image>().color = RetRarity(myJson["item_rarity"].Value);
												
											resultButton.GetComponent<CraftResultButton>().isCraft = true;
												
											resultButton.GetComponent<CraftResultButton>().Icon = craftedIcon;
												
											resultButton.GetComponent<CraftResultButton>().CraftName = ItName;
												
											resultButton.GetComponent<CraftResultButton>().CraftPrimary = "Defense:" + CraftedBase1;
												
											resultButton.GetComponent<CraftResultButton>().CraftSecondary = string.Empty;
												
											resultButton.GetComponent<CraftResultButton>().CraftStat1 = string.Empty;
												
											resultButton.GetComponent<CraftResultButton>().CraftStat2 = string.Empty;
												
											resultButton.GetComponent<CraftResultButton>().CraftStat3 = Name;
												
											resultButton.GetComponent<CraftResultButton>().CraftStat4 = R1;
												
											resultButton.GetComponent<CraftResultButton>().CraftStat5 = R2;
												
											resultButton.GetComponent<CraftResultButton>().CraftStat6 = R3;
												
											resultButton.GetComponent<CraftResultButton>().CraftSlots = myJson["item_totalslots"].Value;
												
											resultButton.GetComponent<CraftResultButton>().CraftRarity = myJson["item_rarity"].Value;
												
											resultButton.GetComponent<CraftResultButton>().CraftType = myJson["item_type"].Value;
												
											resultButton.GetComponent<CraftResultButton>().CraftBaseId = myJson["item_baseid"].Value;

                                            UI_NEW_CONTROLLER.MyUI.CraftWindow.GetComponent<CraftManager>().MyCraft.ShowCraftedItem(craftedIcon, ItName, "Defense:" + CraftedBase1, string.Empty, string.Empty, string.Empty, Name, R1, R2, R3, int.Parse(myJson["item_totalslots"].Value), myJson["item_rarity"].Value, myJson["item_type"].Value, myJson["item_baseid"].Value, string.Empty);
										}
									}
	
								}
								else if(myJson["item_type"].Value == "Weapon")
								{
									Sprite craftedIcon = CharacterData.Data.RetIcon(myJson["item_baseid"].Value);
									string Name = string.Empty;
									string R1 = string.Empty;
									string R2 = string.Empty;
									string R3 = string.Empty;
								
									if(myJson["item_xtrastat1"].Value[0].ToString() != "-")
									{
										Name = AttributeChange(myJson["item_xtrastat1"].Value.Substring(0, 3)) + ":+" + myJson["item_xtrastat1"].Value.Substring(3) + "%";
									}
								
									if(myJson["item_xtrastat2"].Value[0].ToString() != "-")
									{
										R1 = AttributeChange(myJson["item_xtrastat2"].Value.Substring(0, 3)) + ":+" + myJson["item_xtrastat2"].Value.Substring(3) + "%";
									}
								
									if(myJson["item_xtrastat3"].Value[0].ToString() != "-")
									{
										R2 = AttributeChange(myJson["item_xtrastat3"].Value.Substring(0, 3)) + ":+" + myJson["item_xtrastat3"].Value.Substring(3) + "%";
									}
									
									if(myJson["item_xtrastat4"].Value[0].ToString() != "-")
									{
										R3 = AttributeChange(myJson["item_xtrastat4"].Value.Substring(0, 3)) + ":+" + myJson["item_xtrastat4"].Value.Substring(3) + "%";
									}
								
									int indexRarity = 0;
								
									if(myJson["item_rarity"].Value == "Rare")
									{
										indexRarity = 1;
									}
									else if(myJson["item_rarity"].Value == "Unique")
									{
										indexRarity = 2;
									}
									else if(myJson["item_rarity"].Value == "Legendary")
									{
										indexRarity = 3;
									}
									
									float CraftedBase1 = 0;
									float CraftedBase2 = 0;
									float CraftedBase3 = 0;
									
									int pickUpLvl = int.Parse(myJson["item_pickuplvl"].Value);
									int ItemLvl = int.Parse(myJson["item_level"].Value);
									
									LootV2.Item foundItem = LootV2.TheLootSystem.RetItem(myJson["item_name"].Value);
								
									if(myJson["item_type"].Value == "Weapon")
								    {
										// Weapon damage is rarity × damage mod × (0.6 × pickup
										// level² + base attack) × primary × fire rate. At level 10
										// the level term is 60 + base attack.
										CraftedBase1 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsDamageMod * ((0.6f) * Mathf.Pow(pickUpLvl, 2) + LootV2.TheLootSystem.BaseAttack));
         								
										float primary = float.Parse(myJson["item_primary"].Value);
         								
										CraftedBase1 *= primary;
         								
										// Damage is then multiplied by the catalogue fire rate. A
										// base of 100 with primary 1.2 and rate 0.5 gives 60.
										CraftedBase1 *= foundItem.ItemsFirerate;
         								
										// Fire cost is the catalogue energy, not scaled by rarity
										// or level.
										CraftedBase3 = foundItem.ItemsEnergy;
									}
									
									CraftedBase1 = Mathf.Round(CraftedBase1);
                                        
									CraftedBase2 = Mathf.Round(CraftedBase2);
             						
									CraftedBase3 = Mathf.Round(CraftedBase3);
									
									if(isMultipleCrafting)
									{
										CraftIcons.Add(craftedIcon);
										CraftNames.Add(ItName);
										CraftPrimaries.Add("Damage:" + CraftedBase1);
										// Fire rate and fire cost are shown from the catalogue,
										// not from the reply.
										CraftSecondaries.Add("Firerate:" + foundItem.ItemsFirerate);
										CraftStats1.Add("Fire Cost:" + foundItem.ItemsEnergy);
										CraftStats2.Add(string.Empty);
										CraftStats3.Add(Name);
										CraftStats4.Add(R1);
										CraftStats5.Add(R2);
										CraftStats6.Add(R3);
										CraftSlots.Add(myJson["item_totalslots"].Value);
										CraftRarities.Add(myJson["item_rarity"].Value);
										CraftTypes.Add(myJson["item_type"].Value);
										CraftBaseIds.Add(myJson["item_baseid"].Value);
										CraftSkillSlots.Add(string.Empty);

										GameObject resultButton = (GameObject)Instantiate(Resources.Load("INV_Button_Cratf_Result"));

										CraftButtons.Add(resultButton);

										resultButton.transform.SetParent(CraftManager.CarftMan.MyCraft.transform.FindChild("Craftedbuttons").FindChild("Items_INV_Parent"), false);
										
										resultButton.GetComponent<Toggle>().group = resultButton.transform.parent.GetComponent<ToggleGroup>();
										
										resultButton.transform.FindChild("Image").FindChild("ImageIcon").GetComponent<Image>().sprite = craftedIcon;
										
										resultButton.transform.FindChild("Name").GetComponent<Text>().text = ItName;
										
										resultButton.transform.FindChild("RARITY").GetComponent<Image>().color = RetRarity(CraftRarities[CraftRarities.Count - 1]);
										
										resultButton.GetComponent<CraftResultButton>().isCraft = true;
										
										resultButton.GetComponent<CraftResultButton>().Icon = craftedIcon;
										
										resultButton.GetComponent<CraftResultButton>().CraftName = ItName;
										
										resultButton.GetComponent<CraftResultButton>().CraftPrimary = CraftPrimaries[CraftPrimaries.Count - 1];
										
										resultButton.GetComponent<CraftResultButton>().CraftSecondary = CraftSecondaries[CraftSecondaries.Count - 1];
										
										resultButton.GetComponent<CraftResultButton>().CraftStat1 = CraftStats1[CraftStats1.Count - 1];
										
										resultButton.GetComponent<CraftResultButton>().CraftStat2 = CraftStats2[CraftStats2.Count - 1];
										
										resultButton.GetComponent<CraftResultButton>().CraftStat3 = CraftStats3[CraftStats3.Count - 1];
										
										resultButton.GetComponent<CraftResultButton>().CraftStat4 = CraftStats4[CraftStats4.Count - 1];
										
										resultButton.GetComponent<CraftResultButton>().CraftStat5 = CraftStats5[CraftStats5.Count - 1];
										
										resultButton.GetComponent<CraftResultButton>().CraftStat6 = CraftStats6[CraftStats6.Count - 1];
										
										resultButton.GetComponent<CraftResultButton>().CraftSlots = CraftSlots[CraftSlots.Count - 1];
										
										resultButton.GetComponent<CraftResultButton>().CraftRarity = CraftRarities[CraftRarities.Count - 1];
										
										resultButton.GetComponent<CraftResultButton>().CraftType = CraftTypes[CraftTypes.Count - 1];
										
										resultButton.GetComponent<CraftResultButton>().CraftBaseId = CraftBaseIds[CraftBaseIds.Count - 1];

										if(CraftIcons.Count == 1)
										{
                                            UI_NEW_CONTROLLER.MyUI.CraftWindow.GetComponent<CraftManager>().MyCraft.ShowCraftedItem(craftedIcon, ItName, "Damage:" + CraftedBase1, "Firerate:" + foundItem.ItemsFirerate, "Fire Cost:" + foundItem.ItemsEnergy, string.Empty, Name, R1, R2, R3, int.Parse(myJson["item_totalslots"].Value), myJson["item_rarity"].Value, myJson["item_type"].Value, myJson["item_baseid"].Value, string.Empty);
										}
									}
									else
									{
										GameObject resultButton = (GameObject)Instantiate(Resources.Load("INV_Button_Cratf_Result"));
									
										CraftButtons.Add(resultButton);

										resultButton.transform.SetParent(CraftManager.CarftMan.MyCraft.transform.FindChild("Craftedbuttons").FindChild("Items_INV_Parent"), false);
										
										resultButton.GetComponent<Toggle>().group = resultButton.transform.parent.GetComponent<ToggleGroup>();
										
										resultButton.transform.FindChild("Image").FindChild("ImageIcon").GetComponent<Image>().sprite = craftedIcon;
										
										resultButton.transform.FindChild("Name").GetComponent<Text>().text = ItName;
										
										resultButton.transform.FindChild("RARITY").GetComponent<Image>().color = RetRarity(myJson["item_rarity"].Value);
										
										resultButton.GetComponent<CraftResultButton>().isCraft = true;
										
										resultButton.GetComponent<CraftResultButton>().Icon = craftedIcon;
										
										resultButton.GetComponent<CraftResultButton>().CraftName = ItName;
										
										resultButton.GetComponent<CraftResultButton>().CraftPrimary = "Damage:" + CraftedBase1;
										
										resultButton.GetComponent<CraftResultButton>().CraftSecondary = "Firerate:" + foundItem.ItemsFirerate;
										
										resultButton.GetComponent<CraftResultButton>().CraftStat1 = "Fire Cost:" + foundItem.ItemsEnergy;
										
										resultButton.GetComponent<CraftResultButton>().CraftStat2 = string.Empty;
										
										resultButton.GetComponent<CraftResultButton>().CraftStat3 = Name;
										
										resultButton.GetComponent<CraftResultButton>().CraftStat4 = R1;
										
										resultButton.GetComponent<CraftResultButton>().CraftStat5 = R2;
										
										resultButton.GetComponent<CraftResultButton>().CraftStat6 = R3;
										
										resultButton.GetComponent<CraftResultButton>().CraftSlots = myJson["item_totalslots"].Value;
										
										resultButton.GetComponent<CraftResultButton>().CraftRarity = myJson["item_rarity"].Value;
										
										resultButton.GetComponent<CraftResultButton>().CraftType = myJson["item_type"].Value;
										
										resultButton.GetComponent<CraftResultButton>().CraftBaseId = myJson["item_baseid"].Value;

                                        UI_NEW_CONTROLLER.MyUI.CraftWindow.GetComponent<CraftManager>().MyCraft.ShowCraftedItem(craftedIcon, ItName, "Damage:" + CraftedBase1, "Firerate:" + foundItem.ItemsFirerate, "Fire Cost:" + foundItem.ItemsEnergy, string.Empty, Name, R1, R2, R3, int.Parse(myJson["item_totalslots"].Value), myJson["item_rarity"].Value, myJson["item_type"].Value, myJson["item_baseid"].Value, string.Empty);
									}
								}
								else if(myJson["item_type"].Value == "Gem")
								{
									Sprite craftedIcon = CharacterData.Data.RetIcon(myJson["item_baseid"].Value);

									float value = 0;

									value = float.Parse(myJson["item_primary"].Value);
									
                                    // Gems and off-hand items only open the detail view. No result
                                    // button or queue entry is made, even when several items are
                                    // being crafted.
                                    UI_NEW_CONTROLLER.MyUI.CraftWindow.GetComponent<CraftManager>().MyCraft.ShowCraftedItem(craftedIcon, ItName, "VALUE:" + value, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 0, myJson["item_rarity"].Value, myJson["item_type"].Value, myJson["item_baseid"].Value, string.Empty);
								}
								else if(myJson["item_type"].Value == "OffHandItem")
								{
									int indexRarity = 0;
									
									if(myJson["item_rarity"].Value == "Rare")
									{
										indexRarity = 1;
									}
									else if(myJson["item_rarity"].Value == "Unique")
									{
										indexRarity = 2;
									}
									else if(myJson["item_rarity"].Value == "Legendary")
									{
										indexRarity = 3;
									}

									float CraftedBase1 = 0;
									float CraftedBase2 = 0;
									float CraftedBase3 = 0;
									
									LootV2.Item foundItem = LootV2.TheLootSystem.RetItem(myJson["item_name"].Value);
									
									int pickUpLvl = 1;

									// When parsing fails, TryParse sets the out value to 0, not 1.
									// A bad pickup level gives a level term of 0.
									if(int.TryParse(myJson["item_pickuplvl"].Value, out pickUpLvl) == false)
									{

									}

									// With rarity modifier 1, damage mod 2, pickup level 10 and
									// base attack 40, this gives 1 × 2 × (60 + 40) = 200 before
									// primary and fire rate.
									CraftedBase1 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsDamageMod * ((0.6f) * Mathf.Pow(pickUpLvl, 2) + LootV2.TheLootSystem.BaseAttack));
     								
									float CraftedP = 1;

									if(float.TryParse(myJson["item_primary"].Value, out CraftedP) == false)
									{

									}
									
									CraftedBase1 *= CraftedP;
            							
									CraftedBase1 *= foundItem.ItemsFirerate;

									CraftedBase2 = foundItem.OtherMode;

									// Energy uses 0.8 × pickup level². At level 10 that is 80 plus
									// base energy, before the rarity and energy modifiers.
									CraftedBase3 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsEnergy * (((0.8f) * Mathf.Pow(pickUpLvl, 2) + LootV2.TheLootSystem.BaseEnergy)));

									float Energy = 1;

									if(float.TryParse(myJson["item_energy"].Value, out Energy) == false)
									{

									}

									CraftedBase3 *= Energy;
									
									Sprite craftedIcon = CharacterData.Data.RetIcon(myJson["item_baseid"].Value);

									// The fifth character of the base id selects the display
									// layout. '0' shows damage, fire cost and energy.
									if(myJson["item_baseid"].Value.ToString()[4] == '0')//Spec Power
									{
                                        // The fire cost label shows item_weight from the reply as
                                        // it is.
                                        UI_NEW_CONTROLLER.MyUI.CraftWindow.GetComponent<CraftManager>().MyCraft.ShowCraftedItem(craftedIcon, ItName, "Damage:" + CraftedBase1.ToString(), "Fire Cost:" + myJson["item_weight"].Value, "Energy:" + CraftedBase3.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 0, myJson["item_rarity"].Value, myJson["item_type"].Value, myJson["item_baseid"].Value, string.Empty);
									}
									else
									{
                                        UI_NEW_CONTROLLER.MyUI.CraftWindow.GetComponent<CraftManager>().MyCraft.ShowCraftedItem(craftedIcon, ItName, "Max Regen:" + CraftedBase1, "Energy:" + CraftedBase3, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 0, myJson["item_rarity"].Value, myJson["item_type"].Value, myJson["item_baseid"].Value, string.Empty);
									}
								}

								// Crystal and material counts are updated only from craft replies,
								// and only for fields not sent as the text "null".
								if(myJson["pure_crystals"].Value != "null")
									CharacterData.Data.chara.Crystals = int.Parse(myJson["pure_crystals"].Value);
								
								for(int i2 = 1; i2 < CharacterData.Data.MaterialNames.Count; i2++)
								{
									if(myJson[CharacterData.Data.MaterialNames[i2].ToLower()].Value != "null")
									    CharacterData.Data.MaterialAmmount[i2] = int.Parse(myJson[CharacterData.Data.MaterialNames[i2].ToLower()].Value);
								}
							}	
						}

						// Inv_Items is a set of parallel lists that share one index per item.
						// Every list must be appended here and removed together in the delete
						// paths, or the indices go out of step.
						CharacterData.Data.Inv_Items.Icon_Name.Add(CharacterData.Data.gameObject.GetComponent<Loot>().RetIcon(myJson["item_baseid"].Value));

						// Item_Name stores the reply's item_name, while the displays above used
						// ItName from the catalogue.
						CharacterData.Data.Inv_Items.Item_Name.Add(myJson["item_name"].Value);
						
						CharacterData.Data.Inv_Items.Item_Total_Slots.Add(myJson["item_totalslots"].Value);
						
						CharacterData.Data.Inv_Items.Item_Slot_1.Add(myJson["item_slot1"].Value);
						
						CharacterData.Data.Inv_Items.Item_Slot_2.Add(myJson["item_slot2"].Value);
						
						CharacterData.Data.Inv_Items.Item_Slot_3.Add(myJson["item_slot3"].Value);
						
						CharacterData.Data.Inv_Items.Item_Slot_4.Add(myJson["item_slot4"].Value);
						
						CharacterData.Data.Inv_Items.Item_Total_Extra_Stats.Add(myJson["item_xtrastats"].Value);
						
						CharacterData.Data.Inv_Items.Item_Extra_1.Add(myJson["item_xtrastat1"].Value);
						
						CharacterData.Data.Inv_Items.Item_Extra_2.Add(myJson["item_xtrastat2"].Value);
						
						CharacterData.Data.Inv_Items.Item_Extra_3.Add(myJson["item_xtrastat3"].Value);
						
						CharacterData.Data.Inv_Items.Item_Extra_4.Add(myJson["item_xtrastat4"].Value);
						
						CharacterData.Data.Inv_Items.Item_Trade.Add(myJson["item_fortrade"].Value);

						CharacterData.Data.Inv_Items.Item_Base_ID.Add(myJson["item_baseid"].Value);

						CharacterData.Data.Inv_Items.Item_Picked_Up_Lvl.Add(myJson["item_pickuplvl"].Value);
						
						CharacterData.Data.Inv_Items.Item_Unigue_ID.Add(myJson["item_id"].Value);
						
						// RetItem gives null for a name missing from the item table. Reading
						// ItemsWeight then throws after the lists above have already grown by one.
						CharacterData.Data.Inv_Items.Item_Weight.Add(LootV2.TheLootSystem.RetItem(myJson["item_name"].Value).ItemsWeight.ToString());

						CharacterData.Data.Inv_Items.Item_Rarity.Add(myJson["item_rarity"].Value);

						CharacterData.Data.Inv_Items.Item_Level.Add(myJson["item_level"].Value);

						CharacterData.Data.Inv_Items.Item_Type.Add(myJson["item_type"].Value);

						CharacterData.Data.Inv_Items.Item_Effects.Add(F3DFXController.SpecialEffects.None);

						CharacterData.Data.Inv_Items.Item_Bullets_Values.Add(F3DFXController.ValueTypes.Single);

						// With the new system the displayed stats are computed locally from
						// catalogue values. Otherwise the raw server values are stored.
						if(CharacterData.Data.usesNewSystem)
						{
							// indexRarity selects from RarityMods, so any rarity text not listed
							// uses the common modifier.
							int indexRarity = 0;
							
							if(myJson["item_rarity"].Value == "Rare")
							{
								indexRarity = 1;
							}
							else if(myJson["item_rarity"].Value == "Unique")
							{
								indexRarity = 2;
							}
							else if(myJson["item_rarity"].Value == "Legendary")
							{
								indexRarity = 3;
							}
							
							float CraftedBase1 = 0;
							float CraftedBase2 = 0;
							float CraftedBase3 = 0;
							
							// A pickup level that fails to parse leaves 0, so the level term is
							// just the base value.
							int pickUpLvl = 1;

							if(int.TryParse(myJson["item_pickuplvl"].Value, out pickUpLvl) == false)
							{

							}

							// An item level that fails to parse leaves 0, so the level loop
							// further down does not run.
							int ItemLvl = 1;

							if(int.TryParse(myJson["item_level"].Value, out ItemLvl) == false)
							{

							}
							
							LootV2.Item foundItem = LootV2.TheLootSystem.RetItem(myJson["item_name"].Value);

							// Weapons and off-hand items store the catalogue fire rate. Other
							// types store item_rate from the reply.
							if(myJson["item_type"].Value == "Weapon" || myJson["item_type"].Value == "OffHandItem")
							{
								CharacterData.Data.Inv_Items.Item_Base_Rate.Add(foundItem.ItemsFirerate.ToString());
							}
							else
							{
								CharacterData.Data.Inv_Items.Item_Base_Rate.Add(myJson["item_rate"].Value);
							}

							if(myJson["item_type"].Value == "Armor_Body" || myJson["item_type"].Value == "Armor_Body_Heavy")
							{
								CraftedBase1 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsDefenseMod);
								
								float primary = 1;

								if(float.TryParse(myJson["item_primary"].Value, out primary) == false)
								{

								}

								CraftedBase1 *= primary;
								
								CraftedBase2 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsHealthMod * ((1) * Mathf.Pow(pickUpLvl, 2) + LootV2.TheLootSystem.BaseHealth));

								float Secondary = 1;

								if(float.TryParse(myJson["item_secondary"].Value, out Secondary) == false)
								{

								}

								CraftedBase2 *= Secondary;
								
								CraftedBase3 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsEnergy * ((0.8f) * Mathf.Pow(pickUpLvl, 2) + LootV2.TheLootSystem.BaseEnergy));
								
								float Energy = 1;

								if(float.TryParse(myJson["item_energy"].Value, out Energy) == false)
								{

								}
								
								CraftedBase3 *= Energy;
								
								// While Registered, the body armour stats become the player's base
								// values.
								if(Registered)
								{
									// PlayerHealthBase takes the defense value here, while the
									// profiles reply later sets it from the body item's secondary
									// stat.
									CharacterData.Data.chara.PlayerHealthBase = CraftedBase1;
									
									CharacterData.Data.chara.PlayerEnergyBase = CraftedBase3;
								}
							}
							else if(myJson["item_type"].Value == "Armor_Head")
							{
								CraftedBase1 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsDefenseMod);
								
								float primary = 1;

								if(float.TryParse(myJson["item_primary"].Value, out primary) == false)
								{

								}

								CraftedBase1 *= primary;
							}
							else if(myJson["item_type"].Value == "Weapon")
							{
								CraftedBase1 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsDamageMod * ((0.6f) * Mathf.Pow(pickUpLvl, 2) + LootV2.TheLootSystem.BaseAttack));

								float primary = 1;

								if(float.TryParse(myJson["item_primary"].Value, out primary) == false)
								{

								}
								
								CraftedBase1 *= primary;
								
								CraftedBase1 *= foundItem.ItemsFirerate;
								
								CraftedBase3 = foundItem.ItemsEnergy;
							}
							else if(myJson["item_type"].Value == "Gem")
							{
								// A gem's primary is its value from the reply, with no rarity or
								// level formula. The level loop below still raises it.
								CraftedBase1 = float.Parse(myJson["item_primary"].Value);
							}
							else if(myJson["item_type"].Value == "OffHandItem")
							{
								CraftedBase1 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsDamageMod * ((0.6f) * Mathf.Pow(pickUpLvl, 2) + LootV2.TheLootSystem.BaseAttack));
								
								float CraftedP = 1;

								if(float.TryParse(myJson["item_primary"].Value, out CraftedP) == false)
								{

								}

								CraftedBase1 *= CraftedP;

								CraftedBase1 *= foundItem.ItemsFirerate;
								
								CraftedBase2 = foundItem.OtherMode;
								
								CraftedBase3 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsEnergy * ((0.8f) * Mathf.Pow(pickUpLvl, 2) + LootV2.TheLootSystem.BaseEnergy));
								
								float Energy = 1;

								if(float.TryParse(myJson["item_energy"].Value, out Energy) == false)
								{

								}

								CraftedBase3 *= Energy;
							}

							// Each level above 1 adds 5% of the current value, at least 1. For
							// example, 10 at level 3 becomes 11 then 12, and 100 at level 3
							// becomes 105 then 110.25, which rounds to 110.
							for(int j = 1; j < ItemLvl; j++)
							{
								float Increase = CraftedBase1 * 0.05f;
								
								if(Increase < 1)
									Increase = 1;
								
								CraftedBase1 = CraftedBase1 + Increase;
							}
							
							CraftedBase1 = Mathf.Round(CraftedBase1);
							
							CraftedBase2 = Mathf.Round(CraftedBase2);
							
							CraftedBase3 = Mathf.Round(CraftedBase3);

							// Primary, secondary and energy are stored as rounded text, so every
							// Inv_Items list holds strings.
							CharacterData.Data.Inv_Items.Item_Base_Primary.Add(CraftedBase1.ToString());
							
							CharacterData.Data.Inv_Items.Item_Base_Secondary.Add(CraftedBase2.ToString());
							
							CharacterData.Data.Inv_Items.Item_Base_Energy.Add(CraftedBase3.ToString());
						}
						else
						{
							// Without the new system, the three stats are the reply's raw text.
							CharacterData.Data.Inv_Items.Item_Base_Primary.Add(myJson["item_primary"].Value);
							
							CharacterData.Data.Inv_Items.Item_Base_Secondary.Add(myJson["item_secondary"].Value);
							
							CharacterData.Data.Inv_Items.Item_Base_Energy.Add(myJson["item_energy"].Value);

							// This path sets the player's bases only for Armor_Body, not
							// Armor_Body_Heavy, and only while Registered.
							if(myJson["item_type"].Value == "Armor_Body" && Registered)
							{
								CharacterData.Data.chara.PlayerHealthBase = float.Parse(myJson["item_primary"].Value);
								
								CharacterData.Data.chara.PlayerEnergyBase = float.Parse(myJson["item_energy"].Value);
							}
							
							if(myJson["item_type"].Value == "Weapon")
							{
								// Weapons take their rate from the catalogue through RetRate,
								// which gives 0 for a name not in the table.
								CharacterData.Data.Inv_Items.Item_Base_Rate.Add(LootV2.TheLootSystem.RetRate(myJson["item_name"].Value).ToString());
							}
							else
							{
								CharacterData.Data.Inv_Items.Item_Base_Rate.Add(myJson["item_rate"].Value);
							}
						}

						// Result-screen entries are built only while a PointSystem exists. Its
						// lists are parallel, and each gets one entry per new item.
						if(PointSystem.Points != null)
						{
							// The item just appended is always the last index.
							int LatestItemId = CharacterData.Data.Inv_Items.Item_Unigue_ID.Count - 1;

							PointSystem.Points.ItemsIcons.Add(CharacterData.Data.RetIcon(CharacterData.Data.Inv_Items.Item_Base_ID[LatestItemId]));
							
							PointSystem.Points.ItemsNames.Add(CharacterData.Data.Inv_Items.Item_Name[LatestItemId]);

							string pri = string.Empty;

							string sec = string.Empty;

							string ene = string.Empty;
							
							string rates = string.Empty;
							
							string skillSlots= string.Empty;
							
							string extraStatsTotal= string.Empty;
							
							string extraslots1= string.Empty;

							string extraslots2= string.Empty;

							string extraslots3= string.Empty;

							string extraslots4= string.Empty;

							if(myJson["item_type"].Value == "Weapon")
							{
								// With no local player script, the weapon is labelled DAMAGE.
								if(PlayerScript.LocalPlayerScript != null)
								{
									// A local player without MainCharacterSetupEquipment leaves
									// the primary label empty.
									if(PlayerScript.LocalPlayerScript.gameObject.GetComponent<MainCharacterSetupEquipment>())
									{
										if(PlayerScript.LocalPlayerScript.gameObject.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(CharacterData.Data.Inv_Items.Item_Base_ID[LatestItemId]) == MainCharacterSetupEquipment.HealOptions.None)
										{
											pri = "DAMAGE : " + CharacterData.Data.Inv_Items.Item_Base_Primary[LatestItemId];
										}
										else if(PlayerScript.LocalPlayerScript.gameObject.GetComponent<MainCharacterSetupEquipment>().ReturnHealthOption(CharacterData.Data.Inv_Items.Item_Base_ID[LatestItemId]) == MainCharacterSetupEquipment.HealOptions.PlayerDamage)
										{
											pri = "BOOST : " + CharacterData.Data.Inv_Items.Item_Base_Primary[LatestItemId];
										}
										else
										{
											pri = "RESTORE : " + CharacterData.Data.Inv_Items.Item_Base_Primary[LatestItemId];
										}
									}
								}
								else
								{
									pri = "DAMAGE : " + CharacterData.Data.Inv_Items.Item_Base_Primary[LatestItemId];
								}

								// The FIRE COST label shows the energy list and the FIRE RATE
								// label shows the rate list.
								sec = "FIRE COST : " + CharacterData.Data.Inv_Items.Item_Base_Energy[LatestItemId];

								ene = "FIRE RATE : " + CharacterData.Data.Inv_Items.Item_Base_Rate[LatestItemId];

								rates = string.Empty;
							}
							else if(myJson["item_type"].Value == "Armor_Head")
							{
								pri = "DEFENSE : " + CharacterData.Data.Inv_Items.Item_Base_Primary[LatestItemId];
							}
							else if(myJson["item_type"].Value == "Armor_Body" || myJson["item_type"].Value == "Armor_Body_Heavy")
							{
								pri = "DEFENSE : " + CharacterData.Data.Inv_Items.Item_Base_Primary[LatestItemId];

								sec = "HEALTH : " + CharacterData.Data.Inv_Items.Item_Base_Secondary[LatestItemId];

								ene = "ENERGY : " + CharacterData.Data.Inv_Items.Item_Base_Energy[LatestItemId];

								rates = CharacterData.Data.Inv_Items.Item_Base_Rate[LatestItemId];
							}
							else if(myJson["item_type"].Value == "Gem")
							{
								pri = "+ " + CharacterData.Data.Inv_Items.Item_Base_Primary[LatestItemId] + "% " + AttributeChange(CharacterData.Data.gameObject.GetComponent<CrystalsStats>().RetStat(CharacterData.Data.Inv_Items.Item_Base_ID[LatestItemId]));
							}
							else if(myJson["item_type"].Value == "OffHandItem")
							{
								// The fifth character of the base id picks the off-hand kind. '1'
								// is a buff, '0' is regeneration and anything else is damage.
								if(CharacterData.Data.Inv_Items.Item_Base_ID[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.Inv_Items.Item_Unigue_ID[LatestItemId])][4] != '1')
								{
									// COOLDOWN shows the stored secondary stat, which under the
									// new system is the catalogue OtherMode.
									ene = "COOLDOWN:" + CharacterData.Data.Inv_Items.Item_Base_Secondary[LatestItemId];
									rates = string.Empty;
									
									if(CharacterData.Data.Inv_Items.Item_Base_ID[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(CharacterData.Data.Inv_Items.Item_Unigue_ID[LatestItemId])][4] == '0')
									{
										sec = "ENERGY : " + CharacterData.Data.Inv_Items.Item_Base_Energy[LatestItemId];
										// Skill modifiers are fractions added on top. A base of
										// 100 with a modifier of 0.2 shows 120.
										pri = "MAX REGEN. : " + Mathf.RoundToInt(float.Parse(CharacterData.Data.Inv_Items.Item_Base_Primary[LatestItemId]) + float.Parse(CharacterData.Data.Inv_Items.Item_Base_Primary[LatestItemId]) * CharacterData.Data.chara.PlayerSkillsMods[9]);
									}
									else
									{

										sec = "ENERGY : " + CharacterData.Data.Inv_Items.Item_Base_Energy[LatestItemId];
										
										pri = "DAMAGE : " + Mathf.RoundToInt(float.Parse(CharacterData.Data.Inv_Items.Item_Base_Primary[LatestItemId]) + float.Parse(CharacterData.Data.Inv_Items.Item_Base_Primary[LatestItemId]) * CharacterData.Data.chara.PlayerSkillsMods[7]);

										float tempInt = float.Parse(CharacterData.Data.Inv_Items.Item_Base_ID[LatestItemId].Substring(4));
									
										tempInt = tempInt - (tempInt * CharacterData.Data.chara.PlayerSkillsMods[8]);
										
										// The fire cost shown is the item's weight text.
										rates = "FIRE COST : " + CharacterData.Data.Inv_Items.Item_Weight[LatestItemId];
									}
								}
								else
								{
									// Rarity text outside the four names keeps index 0.
									int indexRarity = 0;

									if(CharacterData.Data.Inv_Items.Item_Rarity[LatestItemId] == "Common")
									{
										indexRarity = 0;
									}
									else if(CharacterData.Data.Inv_Items.Item_Rarity[LatestItemId] == "Rare")
									{
										indexRarity = 1;
									}
									else if(CharacterData.Data.Inv_Items.Item_Rarity[LatestItemId] == "Unique")
									{
										indexRarity = 2;
									}
									else if(CharacterData.Data.Inv_Items.Item_Rarity[LatestItemId] == "Legendary")
									{
										indexRarity = 3;
									}

									// The first three characters of the base id are the buff id.
									// ChangeValues is indexed by rarity 0 to 3.
									BuffSkills.Active tempAct = PlayerScript.LocalPlayerScript.gameObject.GetComponent<BuffSkills>().ReturnActive(int.Parse(CharacterData.Data.Inv_Items.Item_Base_ID[LatestItemId].Substring(0, 3)));

									// Percentage buffs get a % sign after the value.
									if(tempAct.ByPercent)
									{
										pri = "BUFF : " + tempAct.ChangeValues[indexRarity] + " %";
									}
									else
									{
										pri = "BUFF : " + tempAct.ChangeValues[indexRarity];
									}

									// A TimeLasts of 0 is shown as Instant. Any other value is
									// shown in seconds.
									if(tempAct.TimeLasts != 0)
									{
										sec = "DURATION : " + tempAct.TimeLasts + " secs";
									}
									else
									{
										sec = "DURATION : Instant";
									}

									ene = "COOLDOW : " + tempAct.Cooldown + " secs";

									rates = string.Empty;
								}
							}

							// Text of three characters or fewer counts as empty. For ABC25 the
							// line reads " + ", AttributeChange("25"), " % " and
							// AttributeChange("ABC") in that order.
							if(CharacterData.Data.Inv_Items.Item_Extra_1[LatestItemId].Length > 3)
							{
								extraslots1 = " + " + AttributeChange(CharacterData.Data.Inv_Items.Item_Extra_1[LatestItemId].Substring(3)) + " % " + AttributeChange(CharacterData.Data.Inv_Items.Item_Extra_1[LatestItemId].Substring(0, 3));
							}

							if(CharacterData.Data.Inv_Items.Item_Extra_2[LatestItemId].Length > 3)
							{
								extraslots2 = " + " + AttributeChange(CharacterData.Data.Inv_Items.Item_Extra_2[LatestItemId].Substring(3)) + " % " + AttributeChange(CharacterData.Data.Inv_Items.Item_Extra_2[LatestItemId].Substring(0, 3));
							}

							if(CharacterData.Data.Inv_Items.Item_Extra_3[LatestItemId].Length > 3)
							{
								extraslots3 = " + " + AttributeChange(CharacterData.Data.Inv_Items.Item_Extra_3[LatestItemId].Substring(3)) + " % " + AttributeChange(CharacterData.Data.Inv_Items.Item_Extra_3[LatestItemId].Substring(0, 3));
							}

							if(CharacterData.Data.Inv_Items.Item_Extra_4[LatestItemId].Length > 3)
							{
								extraslots4 = " + " + AttributeChange(CharacterData.Data.Inv_Items.Item_Extra_4[LatestItemId].Substring(3)) + " % " + AttributeChange(CharacterData.Data.Inv_Items.Item_Extra_4[LatestItemId].Substring(0, 3));
							}

							skillSlots = CharacterData.Data.Inv_Items.Item_Total_Slots[LatestItemId];

							extraStatsTotal = CharacterData.Data.Inv_Items.Item_Total_Extra_Stats[LatestItemId];

							PointSystem.Points.ItemPrimaries.Add(pri);
							
							PointSystem.Points.ItemsTypes.Add(CharacterData.Data.Inv_Items.Item_Type[LatestItemId]);

							PointSystem.Points.ItemSecondaries.Add(sec);
							
							PointSystem.Points.ItemRates.Add(rates);
							
							PointSystem.Points.ItemEnergies.Add(ene);
							
							PointSystem.Points.ItemExtraStatsTotal.Add(extraStatsTotal);
							
							PointSystem.Points.ItemSkillSlots.Add(skillSlots);
							
							PointSystem.Points.ItemExtraSlots1.Add(extraslots1);
							
							PointSystem.Points.ItemExtraSlots2.Add(extraslots2);
							
							PointSystem.Points.ItemExtraSlots3.Add(extraslots3);
							
							PointSystem.Points.ItemExtraSlots4.Add(extraslots4);

							// MainRewardsEndless gets the icon of FinalReward for every new item,
							// not the item's own icon.
							PointSystem.Points.MainRewardsEndless.Add(CharacterData.Data.RetIcon(FinalReward));

							PointSystem.Points.MainRewardsRarityEndless.Add(myJson["item_rarity"].Value);
							
							// Each new item gets a Reward prefab in the dungeon results window,
							// named by its index in ItemsNames.
							GameObject Piece2 = Instantiate(PointSystem.Points.Reward);
							
							Piece2.transform.FindChild("Image").transform.FindChild("ImageIcon").GetComponent<Image>().sprite = PointSystem.Points.ItemsIcons[PointSystem.Points.ItemsIcons.Count - 1];
							Piece2.transform.SetParent(PointSystem.Points.FinalUIDungeon.transform.FindChild("ResultiitemssWindow").FindChild("Craftedbuttons").FindChild("Items_INV_Parent"), false);
							
							Piece2.transform.FindChild("RARITY").GetComponent<Image>().color = RetRarity(myJson["item_rarity"].Value);
							
							Piece2.transform.FindChild("Name").GetComponent<Text>().text = PointSystem.Points.ItemsNames[PointSystem.Points.ItemsNames.Count - 1];
							
							Piece2.gameObject.SetActive(true);
							
							Piece2.name = (PointSystem.Points.ItemsNames.Count -1).ToString();
							
							Piece2.GetComponent<Toggle>().group = PointSystem.Points.FinalUIDungeon.transform.FindChild("ResultiitemssWindow").FindChild("Craftedbuttons").FindChild("Items_INV_Parent").GetComponent<ToggleGroup>();
						}
					}
					else if(Request == "ChangeItemSlotNr" )
					{
						// A known item is updated in place at its existing index.
						int index = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(myJson["item_id"].Value);
									
						// The id is already in Item_Unigue_ID on this path, so IndexOf finds its
						// position and the entries are updated in place.
						CharacterData.Data.Inv_Items.Icon_Name[index] = CharacterData.Data.gameObject.GetComponent<Loot>().RetIcon(myJson["item_baseid"].Value);
						
						// The name is replaced from the catalogue by base id. An id not in the
						// catalogue gives an empty name.
						CharacterData.Data.Inv_Items.Item_Name[index] = LootV2.TheLootSystem.RetName(myJson["item_baseid"].Value);
						
						CharacterData.Data.Inv_Items.Item_Level[index] = myJson["item_level"].Value;
						
						if(CharacterData.Data.usesNewSystem)
						{
							int indexRarity = 0;
							
							if(myJson["item_rarity"].Value == "Rare")
							{
								indexRarity = 1;
							}
							else if(myJson["item_rarity"].Value == "Unique")
							{
								indexRarity = 2;
							}
							else if(myJson["item_rarity"].Value == "Legendary")
							{
								indexRarity = 3;
							}
							
							float CraftedBase1 = 0;
							float CraftedBase2 = 0;
							float CraftedBase3 = 0;
							
							// Unlike the append path, this uses int.Parse, so a missing pickup or
							// item level throws here.
							int pickUpLvl = int.Parse(myJson["item_pickuplvl"].Value);
							int ItemLvl = int.Parse(myJson["item_level"].Value);
							
							LootV2.Item foundItem = LootV2.TheLootSystem.RetItem(myJson["item_name"].Value);
							
							if(myJson["item_type"].Value == "Armor_Body" || myJson["item_type"].Value == "Armor_Body_Heavy")
							{
								CraftedBase1 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsDefenseMod);
								
								float primary = 1;

								if(float.TryParse(myJson["item_primary"].Value, out primary) == false)
								{

								}

								CraftedBase1 *= primary;
								
								CraftedBase2 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsHealthMod * ((1) * Mathf.Pow(pickUpLvl, 2) + LootV2.TheLootSystem.BaseHealth));
								CraftedBase2 *= float.Parse(myJson["item_secondary"].Value);
								CraftedBase3 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsEnergy * ((0.8f) * Mathf.Pow(pickUpLvl, 2) + LootV2.TheLootSystem.BaseEnergy));
								CraftedBase3 *= float.Parse(myJson["item_energy"].Value);
							}
							else if(myJson["item_type"].Value == "Armor_Head")
							{
								CraftedBase1 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsDefenseMod);
								
								float primary = 1;

								if(float.TryParse(myJson["item_primary"].Value, out primary) == false)
								{

								}

								CraftedBase1 *= primary;
							}
							else if(myJson["item_type"].Value == "Weapon")
							{
								CraftedBase1 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsDamageMod * ((0.6f) * Mathf.Pow(pickUpLvl, 2) + LootV2.TheLootSystem.BaseAttack));
								
								float primary = 1;

								if(float.TryParse(myJson["item_primary"].Value, out primary) == false)
								{

								}

								CraftedBase1 *= primary;

								CraftedBase1 *= foundItem.ItemsFirerate;
								
								CraftedBase3 = foundItem.ItemsEnergy;
							}
							else if(myJson["item_type"].Value == "Gem")
							{
								CraftedBase1 = float.Parse(myJson["item_primary"].Value);
							}
							else if(myJson["item_type"].Value == "OffHandItem")
							{
								CraftedBase1 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsDamageMod * ((0.6f) * Mathf.Pow(pickUpLvl, 2) + LootV2.TheLootSystem.BaseAttack));
								
								float primary = 1;

								if(float.TryParse(myJson["item_primary"].Value, out primary) == false)
								{

								}

								CraftedBase1 *= primary;
								
								CraftedBase1 *= foundItem.ItemsFirerate;
								
								CraftedBase2 = foundItem.OtherMode;
								
								// This path scales off-hand energy by 0.4 × pickup level², while
								// every other path uses 0.8.
								CraftedBase3 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsEnergy * ((0.4f) * Mathf.Pow(pickUpLvl, 2) + LootV2.TheLootSystem.BaseEnergy));

								float Energy = 1;

								if(float.TryParse(myJson["item_energy"].Value, out Energy) == false)
								{

								}

								CraftedBase3 *= Energy;
							}

							for(int j = 1; j < ItemLvl; j++)
							{
								float Increase = CraftedBase1 * 0.05f;
								
								if(Increase < 1)
									Increase = 1;
								
								CraftedBase1 = CraftedBase1 + Increase;
							}
							
							CraftedBase1 = Mathf.Round(CraftedBase1);
							
							CraftedBase2 = Mathf.Round(CraftedBase2);
							
							CraftedBase3 = Mathf.Round(CraftedBase3);
							
							CharacterData.Data.Inv_Items.Item_Base_Primary[index] = CraftedBase1.ToString();
							CharacterData.Data.Inv_Items.Item_Base_Secondary[index] = CraftedBase2.ToString();
							CharacterData.Data.Inv_Items.Item_Base_Energy[index] = CraftedBase3.ToString();
						}
						else
						{
							// The old system updates primary and secondary only. Energy and rate
							// keep their earlier values.
							CharacterData.Data.Inv_Items.Item_Base_Primary[index] = myJson["item_primary"].Value;
							CharacterData.Data.Inv_Items.Item_Base_Secondary[index] = myJson["item_secondary"].Value;
						}
						
						CharacterData.Data.Inv_Items.Item_Slot_1[index] = myJson["item_slot1"].Value;
						
						CharacterData.Data.Inv_Items.Item_Slot_2[index] = myJson["item_slot2"].Value;
						
						CharacterData.Data.Inv_Items.Item_Slot_3[index] = myJson["item_slot3"].Value;
						
						CharacterData.Data.Inv_Items.Item_Slot_4[index] = myJson["item_slot4"].Value;
						
						CharacterData.Data.Inv_Items.Item_Extra_1[index] = myJson["item_xtrastat1"].Value;
						
						CharacterData.Data.Inv_Items.Item_Extra_2[index] = myJson["item_xtrastat2"].Value;
						
						CharacterData.Data.Inv_Items.Item_Extra_3[index] = myJson["item_xtrastat3"].Value;
						
						CharacterData.Data.Inv_Items.Item_Extra_4[index] = myJson["item_xtrastat4"].Value;
						
						CharacterData.Data.Inv_Items.Item_Trade[index] = myJson["item_fortrade"].Value;
						
						if(Inventory.MyItemInventory)
						{
							// Selecting the current item again refreshes its info panel with the
							// new values.
							Inventory.MyItemInventory.ChangeSelected(Inventory.MyItemInventory.SelectedItem.ToString());						
						}
					}
					else
					{
						// Every other item request that returns a known id lands here, for example
						// RefreshItems for an item already held.
						int index = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(myJson["item_id"].Value);
									
						CharacterData.Data.Inv_Items.Icon_Name[index] = CharacterData.Data.gameObject.GetComponent<Loot>().RetIcon(myJson["item_baseid"].Value);
						
						CharacterData.Data.Inv_Items.Item_Name[index] = LootV2.TheLootSystem.RetName(myJson["item_baseid"].Value);
						
						CharacterData.Data.Inv_Items.Item_Level[index] = myJson["item_level"].Value;
						
						if(CharacterData.Data.usesNewSystem)
						{
							int indexRarity = 0;
							
							if(myJson["item_rarity"].Value == "Rare")
							{
								indexRarity = 1;
							}
							else if(myJson["item_rarity"].Value == "Unique")
							{
								indexRarity = 2;
							}
							else if(myJson["item_rarity"].Value == "Legendary")
							{
								indexRarity = 3;
							}
							
							float CraftedBase1 = 0;
							float CraftedBase2 = 0;
							float CraftedBase3 = 0;
							
							int pickUpLvl = int.Parse(myJson["item_pickuplvl"].Value);
							int ItemLvl = int.Parse(myJson["item_level"].Value);
							
							LootV2.Item foundItem = LootV2.TheLootSystem.RetItem(myJson["item_name"].Value);
							
							if(myJson["item_type"].Value == "Armor_Body" || myJson["item_type"].Value == "Armor_Body_Heavy")
							{
								CraftedBase1 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsDefenseMod);
								
								float primary = 1;

								if(float.TryParse(myJson["item_primary"].Value, out primary) == false)
								{

								}

								CraftedBase1 *= primary;
								CraftedBase2 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsHealthMod * ((1) * Mathf.Pow(pickUpLvl, 2) + LootV2.TheLootSystem.BaseHealth));
								
								float Secondary = 1;

								if(float.TryParse(myJson["item_secondary"].Value, out Secondary) == false)
								{

								}

								CraftedBase2 *= Secondary;
								CraftedBase3 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsEnergy * ((0.8f) * Mathf.Pow(pickUpLvl, 2) + LootV2.TheLootSystem.BaseEnergy));
								
								float Energy = 1;

								if(float.TryParse(myJson["item_energy"].Value, out Energy) == false)
								{

								}

								CraftedBase3 *= Energy;
							}
							else if(myJson["item_type"].Value == "Armor_Head")
							{
								CraftedBase1 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsDefenseMod);
								CraftedBase1 *= float.Parse(myJson["item_primary"].Value);
							}
							else if(myJson["item_type"].Value == "Weapon")
							{
								CraftedBase1 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsDamageMod * ((0.6f) * Mathf.Pow(pickUpLvl, 2) + LootV2.TheLootSystem.BaseAttack));

								float primary = 1;

								if(float.TryParse(myJson["item_primary"].Value, out primary) == false)
								{

								}

								CraftedBase1 *= primary;

								CraftedBase1 *= foundItem.ItemsFirerate;
								
								CraftedBase3 = foundItem.ItemsEnergy;
							}
							else if(myJson["item_type"].Value == "Gem")
							{
								CraftedBase1 = float.Parse(myJson["item_primary"].Value);
							}
							else if(myJson["item_type"].Value == "OffHandItem")
							{
								CraftedBase1 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsDamageMod * ((0.6f) * Mathf.Pow(pickUpLvl, 2) + LootV2.TheLootSystem.BaseAttack));
								
								float primary = 1;

								if(float.TryParse(myJson["item_primary"].Value, out primary) == false)
								{

								}

								CraftedBase1 *= primary;

								CraftedBase1 *= foundItem.ItemsFirerate;
								CraftedBase2 = foundItem.OtherMode;
								CraftedBase3 = LootV2.TheLootSystem.RarityMods[indexRarity] * (foundItem.ItemsEnergy * ((0.8f) * Mathf.Pow(pickUpLvl, 2) + LootV2.TheLootSystem.BaseEnergy));
								CraftedBase3 *= float.Parse(myJson["item_energy"].Value);
							}

							for(int j = 1; j < ItemLvl; j++)
							{
								float Increase = CraftedBase1 * 0.05f;
								
								if(Increase < 1)
									Increase = 1;
								
								CraftedBase1 = CraftedBase1 + Increase;
							}
							
							CraftedBase1 = Mathf.Round(CraftedBase1);
							
							CraftedBase2 = Mathf.Round(CraftedBase2);
							
							CraftedBase3 = Mathf.Round(CraftedBase3);
							
							CharacterData.Data.Inv_Items.Item_Base_Primary[index] = CraftedBase1.ToString();
							CharacterData.Data.Inv_Items.Item_Base_Secondary[index] = CraftedBase2.ToString();
							CharacterData.Data.Inv_Items.Item_Base_Energy[index] = CraftedBase3.ToString();
						}
						else
						{
							CharacterData.Data.Inv_Items.Item_Base_Primary[index] = myJson["item_primary"].Value;
							CharacterData.Data.Inv_Items.Item_Base_Secondary[index] = myJson["item_secondary"].Value;
						}
						
						CharacterData.Data.Inv_Items.Item_Slot_1[index] = myJson["item_slot1"].Value;
						
						CharacterData.Data.Inv_Items.Item_Slot_2[index] = myJson["item_slot2"].Value;
						
						CharacterData.Data.Inv_Items.Item_Slot_3[index] = myJson["item_slot3"].Value;
						
						CharacterData.Data.Inv_Items.Item_Slot_4[index] = myJson["item_slot4"].Value;
						
						CharacterData.Data.Inv_Items.Item_Extra_1[index] = myJson["item_xtrastat1"].Value;
						
						CharacterData.Data.Inv_Items.Item_Extra_2[index] = myJson["item_xtrastat2"].Value;
						
						CharacterData.Data.Inv_Items.Item_Extra_3[index] = myJson["item_xtrastat3"].Value;
						
						CharacterData.Data.Inv_Items.Item_Extra_4[index] = myJson["item_xtrastat4"].Value;
						
						CharacterData.Data.Inv_Items.Item_Trade[index] = myJson["item_fortrade"].Value;
						
						// Only these update replies set the special ability and multiplier. Newly
						// added items start with None and Single.
						CharacterData.Data.Inv_Items.Item_Effects[index] = (F3DFXController.SpecialEffects)(int.Parse(myJson["item_specialability"].Value));
						
						// Both values are cast from integers straight to enum values, so the
						// server's numbers must follow the enum order.
						CharacterData.Data.Inv_Items.Item_Bullets_Values[index] = (F3DFXController.ValueTypes)(int.Parse(myJson["item_abilitymultiplier"].Value));
						
					}
				}

				// FinishedUpdate is sent after all rows of the reply are handled.
				// Inventory.MyItemInventory has to exist for this reply.
				if(Request== "ChangeItemLevel")
				{
					Inventory.MyItemInventory.SendMessage("FinishedUpdate");
				}

				if(Request == "ChangeItemSlotNr")
				{
					// A slot change consumes the crystal at the front of AssignedCrystalId and
					// removes it from every parallel list. Only one crystal is removed per reply.
					for(int i = 0; i < CharacterData.Data.Inv_Items.Item_Unigue_ID.Count; i++)
					{
						// AssignedCrystalId[0] throws when that list is empty and the inventory is
						// not.
						if(CharacterData.Data.Inv_Items.Item_Unigue_ID[i] == AssignedCrystalId[0])
						{
							// IndexOf finds the first match, which is i itself because the loop
							// stops at the first match.
							int index = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(AssignedCrystalId[0]);
							
							CharacterData.Data.Inv_Items.Icon_Name.RemoveAt(index);
							
							CharacterData.Data.Inv_Items.Item_Name.RemoveAt(index);
							
							CharacterData.Data.Inv_Items.Item_Level.RemoveAt(index);
							
							CharacterData.Data.Inv_Items.Item_Base_Energy.RemoveAt(index);

							CharacterData.Data.Inv_Items.Item_Base_Primary.RemoveAt(index);

							CharacterData.Data.Inv_Items.Item_Base_Secondary.RemoveAt(index);

							CharacterData.Data.Inv_Items.Item_Base_Rate.RemoveAt(index);

							CharacterData.Data.Inv_Items.Item_Type.RemoveAt(index);
							
							CharacterData.Data.Inv_Items.Item_Rarity.RemoveAt(index);

							CharacterData.Data.Inv_Items.Item_Total_Slots.RemoveAt(index);
							
							CharacterData.Data.Inv_Items.Item_Slot_1.RemoveAt(index);
							
							CharacterData.Data.Inv_Items.Item_Slot_2.RemoveAt(index);
							
							CharacterData.Data.Inv_Items.Item_Slot_3.RemoveAt(index);
							
							CharacterData.Data.Inv_Items.Item_Slot_4.RemoveAt(index);
							
							CharacterData.Data.Inv_Items.Item_Total_Extra_Stats.RemoveAt(index);
							
							CharacterData.Data.Inv_Items.Item_Extra_1.RemoveAt(index);
							
							CharacterData.Data.Inv_Items.Item_Extra_2.RemoveAt(index);
							
							CharacterData.Data.Inv_Items.Item_Extra_3.RemoveAt(index);
							
							CharacterData.Data.Inv_Items.Item_Extra_4.RemoveAt(index);
							
							CharacterData.Data.Inv_Items.Item_Trade.RemoveAt(index);
							
							CharacterData.Data.Inv_Items.Item_Unigue_ID.RemoveAt(index);
							
							CharacterData.Data.Inv_Items.Item_Base_ID.RemoveAt(index);

							CharacterData.Data.Inv_Items.Item_Picked_Up_Lvl.RemoveAt(index);
							
							CharacterData.Data.Inv_Items.Item_Weight.RemoveAt(index);

							CharacterData.Data.Inv_Items.Item_Effects.RemoveAt(index);
							
							CharacterData.Data.Inv_Items.Item_Bullets_Values.RemoveAt(index);

							// The front id is dropped only when it was found. An id not in the
							// inventory stays at the front.
							AssignedCrystalId.RemoveAt(0);

							break;
						}
					}
				}
				
				// Profiles are refreshed only outside Photon, after the inventory is known,
				// because profiles look up item weights by unique id.
				if(!PhotonNetwork.connected)
				{
					// Every item reply outside Photon schedules RefreshProfiles after 0.5 s, so
					// several replies in a row schedule several calls.
					if(Loading.LoadingScreen)
                        Loading.LoadingScreen.PutCertainLoadingText("Getting Profiles", Color.white);
					
					Invoke("RefreshProfiles", .5f);
				}
			}
			else if(Request == "DeleteItem")//Request
			{
				// DeletedItemIds is matched first-in first-out. Its front entry is removed at the
				// end even when the item was not found.
				if(CharacterData.Data.Inv_Items.Item_Unigue_ID.Contains(DeletedItemIds[0]))
				{
					int i = CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(DeletedItemIds[0]);
								
					CharacterData.Data.Inv_Items.Icon_Name.RemoveAt(i);
							
					CharacterData.Data.Inv_Items.Item_Name.RemoveAt(i);
							
					CharacterData.Data.Inv_Items.Item_Level.RemoveAt(i);
							
					CharacterData.Data.Inv_Items.Item_Base_Energy.RemoveAt(i);
					
					CharacterData.Data.Inv_Items.Item_Base_Primary.RemoveAt(i);
					
					CharacterData.Data.Inv_Items.Item_Base_Secondary.RemoveAt(i);
					
					CharacterData.Data.Inv_Items.Item_Base_Rate.RemoveAt(i);
					
					CharacterData.Data.Inv_Items.Item_Type.RemoveAt(i);
					
					CharacterData.Data.Inv_Items.Item_Rarity.RemoveAt(i);
					
					CharacterData.Data.Inv_Items.Item_Total_Slots.RemoveAt(i);
					
					CharacterData.Data.Inv_Items.Item_Slot_1.RemoveAt(i);
					
					CharacterData.Data.Inv_Items.Item_Slot_2.RemoveAt(i);
					
					CharacterData.Data.Inv_Items.Item_Slot_3.RemoveAt(i);
					
					CharacterData.Data.Inv_Items.Item_Slot_4.RemoveAt(i);
					
					CharacterData.Data.Inv_Items.Item_Total_Extra_Stats.RemoveAt(i);
					
					CharacterData.Data.Inv_Items.Item_Extra_1.RemoveAt(i);
					
					CharacterData.Data.Inv_Items.Item_Extra_2.RemoveAt(i);
					
					CharacterData.Data.Inv_Items.Item_Extra_3.RemoveAt(i);
					
					CharacterData.Data.Inv_Items.Item_Extra_4.RemoveAt(i);
					
					CharacterData.Data.Inv_Items.Item_Trade.RemoveAt(i);
					
					CharacterData.Data.Inv_Items.Item_Unigue_ID.RemoveAt(i);
					
					CharacterData.Data.Inv_Items.Item_Base_ID.RemoveAt(i);
					
					CharacterData.Data.Inv_Items.Item_Picked_Up_Lvl.RemoveAt(i);
					
					CharacterData.Data.Inv_Items.Item_Weight.RemoveAt(i);
					
					CharacterData.Data.Inv_Items.Item_Effects.RemoveAt(i);
					
					CharacterData.Data.Inv_Items.Item_Bullets_Values.RemoveAt(i);
				}
				
				// Inventory buttons are searched only when the inventory window exists. The data
				// lists above do not depend on it.
				if(Inventory.MyItemInventory)
				{
					bool breakOut = false;

					for(int i = 0; i < Inventory.MyItemInventory.ItemsUniqueIds.Count; i++)
					{
						for(int j = 0; j < Inventory.MyItemInventory.ItemsUniqueIds[i].Count; j++)
						{
							for(int h = 0; h < Inventory.MyItemInventory.ItemsUniqueIds[i][j].Count; h++)
							{
								if(Inventory.MyItemInventory.ItemsUniqueIds[i][j][h] == DeletedItemIds[0])
								{
									// The button and its id, base id and name entries are removed
									// at the same index so the nested lists stay aligned.
									Destroy(Inventory.MyItemInventory.AllButtons[i][j][h]);

									// Destroy takes effect at the end of the frame, but the button
									// leaves the list at once.
									Inventory.MyItemInventory.AllButtons[i][j].RemoveAt(h);

									// Buttons after the removed one move down a place, and
									// renaming keeps each name equal to its new index. Removing
									// index 1 of three renames the old 2 to 1.
									for(int k = 0; k < Inventory.MyItemInventory.AllButtons[i][j].Count; k++)
									{
										Inventory.MyItemInventory.AllButtons[i][j][k].name = k.ToString();
									}

									Inventory.MyItemInventory.ItemsUniqueIds[i][j].RemoveAt(h);

									Inventory.MyItemInventory.ItemsBaseIds[i][j].RemoveAt(h);

									Inventory.MyItemInventory.ItemsName[i][j].RemoveAt(h);

									// The selection is cleared and both info panels are hidden,
									// since the selected index could now point at a different
									// item.
									Inventory.MyItemInventory.SelectedItem = -1;

									Inventory.MyItemInventory.SelectedItemInfos.gameObject.SetActive(false);
			
									Inventory.MyItemInventory.ItemInfosEquiped.gameObject.SetActive(false);

									breakOut = true;

									break;
								}
							}

							if(breakOut)
								break;
						}

						if(breakOut)
							break;
					}

                    // When the previous menu is 2, the deletion is reported as a finished purify.
                    if(UI_NEW_CONTROLLER.MyUI && UI_NEW_CONTROLLER.MyUI.previousMenuId == 2)
						Inventory.MyItemInventory.FinishedPurify(DeletedItemIds[0]);
				}

				// DeletedItemIds[0] throws when the list is empty. The catch then logs it and the
				// shared tail still runs.
				DeletedItemIds.RemoveAt(0);
			}
			else if(Request == "RefreshProfiles")//Request
			{
				// All profile lists are rebuilt from scratch, so their order is the order of the
				// reply.
				CharacterData.Data.chara.EquipedProfileUIDs = new List<List<string>>();
				
				CharacterData.Data.chara.EquipedProfileR = new List<List<float>>();
				
				CharacterData.Data.chara.EquipedProfileG = new List<List<float>>();
				
				CharacterData.Data.chara.EquipedProfileB = new List<List<float>>();
				
				CharacterData.Data.chara.EquipedProfileREm = new List<List<float>>();
				
				CharacterData.Data.chara.EquipedProfileGEm = new List<List<float>>();
				
				CharacterData.Data.chara.EquipedProfileBEm = new List<List<float>>();
				
				string[] Returned = e.data.list[1].ToString().Substring(1, e.data.list[1].ToString().Length - 2).Split(separators, StringSplitOptions.None);
				
				for(int i = 0; i < Returned.Length; i++)
				{
					if(i == 0)
					{
						if(Returned[i][Returned[i].Length -1] != '}')
							myJson = JSON.Parse(Returned[i] + "}");
						else
							myJson = JSON.Parse(Returned[i]);
					}
					else if(i == Returned.Length - 1)
					{
						myJson = JSON.Parse("{" + Returned[Returned.Length -1]);
					}
					else
					{
						myJson = JSON.Parse("{" + Returned[i] + "}");
					}
					
					List<string> TempList = new List<string>();
					
					TempList.Add(myJson["profile_id"].Value);
					
					TempList.Add(myJson["profile_name"].Value);
					
					TempList.Add(myJson["profile_head"].Value);
					
					TempList.Add(myJson["profile_body"].Value);
					
					TempList.Add(myJson["profile_rhand"].Value);
					
					TempList.Add(myJson["profile_lhand"].Value);
					
					TempList.Add(myJson["profile_ohand1"].Value);
					
					TempList.Add(myJson["profile_ohand2"].Value);
					
					TempList.Add(myJson["profile_ohand3"].Value);
					
					TempList.Add(myJson["profile_ohand4"].Value);
					
					List<float> r1val = new List<float>();
					List<float> r2val = new List<float>();
					List<float> r3val = new List<float>();
					List<float> r4val = new List<float>();
					List<float> r5val = new List<float>();
					List<float> r6val = new List<float>();
					
					// Missing effects are filled with 5 profiles × 6 channels of 300, and that
					// default is written back to the server.
					if(myJson["profile_effects"].Value == "null")
					{
						// When effects are "null", r1val is empty, so this always adds five
						// entries.
						for(int h = r1val.Count; h < 5; h++)
						{
							r1val.Add(300);
							
							r2val.Add(300);
							
							r3val.Add(300);
							
							r4val.Add(300);
							
							r5val.Add(300);
							
							r6val.Add(300);
						}

						UpdateProfile("profile_effects", "300,300,300,300,300,300|300,300,300,300,300,300|300,300,300,300,300,300|300,300,300,300,300,300|300,300,300,300,300,300", myJson["profile_id"].Value);
					}
					else
					{
						char [] separators2 = new char[]{'|'};
						
						// Profiles are separated by '|' and channels by ','. For example,
						// "1,2,3,4,5,6|..." gives r1val[0] = 1 and r6val[0] = 6.
						string[] r1stringvals = myJson["profile_effects"].Value.Split(separators2);

						separators2 = new char[]{','};

						for(int h = 0; h < r1stringvals.Length; h++)
						{
							string [] r2stringvals = r1stringvals[h].Split(separators2);
							
							if(r2stringvals.Length > 0)
							{
								// The invariant culture reads "0.5" as one half whatever the
								// device's language.
								r1val.Add(float.Parse(r2stringvals[0], CultureInfo.InvariantCulture));
							}
							
							if(r2stringvals.Length > 1)
							{
								r2val.Add(float.Parse(r2stringvals[1], CultureInfo.InvariantCulture));
							}
							
							if(r2stringvals.Length > 2)
							{
								r3val.Add(float.Parse(r2stringvals[2], CultureInfo.InvariantCulture));
							}
							
							if(r2stringvals.Length > 3)
							{
								r4val.Add(float.Parse(r2stringvals[3], CultureInfo.InvariantCulture));
							}
							
							if(r2stringvals.Length > 4)
							{
								r5val.Add(float.Parse(r2stringvals[4], CultureInfo.InvariantCulture));
							}
							
							if(r2stringvals.Length > 5)
							{
								r6val.Add(float.Parse(r2stringvals[5], CultureInfo.InvariantCulture));
							}
						}
						
						// Pads every channel list up to five profiles with 300.
						for(int h = r1val.Count; h < 5; h++)
						{
							r1val.Add(300);
							
							r2val.Add(300);
							
							r3val.Add(300);
							
							r4val.Add(300);
							
							r5val.Add(300);
							
							r6val.Add(300);
						}
					}
					
					// Each channel list is added at the profile's position, in step with
					// EquipedProfileUIDs.
					CharacterData.Data.chara.EquipedProfileR.Add(r1val);
					
					CharacterData.Data.chara.EquipedProfileG.Add(r2val);
					
					CharacterData.Data.chara.EquipedProfileB.Add(r3val);
					
					CharacterData.Data.chara.EquipedProfileREm.Add(r4val);
					
					CharacterData.Data.chara.EquipedProfileGEm.Add(r5val);
					
					CharacterData.Data.chara.EquipedProfileBEm.Add(r6val);
					
					string profileWeight = string.Empty;
					
					// Weight comes from the body item. Points are the sum of the head, both hands
					// and every off-hand whose slot is not "null". Each of these items must be in
					// the inventory, or IndexOf returns -1 and the lookup throws.
					profileWeight = CharacterData.Data.Inv_Items.Item_Weight[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(myJson["profile_body"].Value)];
					
					int profilePoints = 0;
					
					profilePoints = int.Parse(CharacterData.Data.Inv_Items.Item_Weight[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(myJson["profile_head"].Value)]);
					
					profilePoints = profilePoints + int.Parse(CharacterData.Data.Inv_Items.Item_Weight[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(myJson["profile_rhand"].Value)]);
					
					profilePoints = profilePoints + int.Parse(CharacterData.Data.Inv_Items.Item_Weight[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(myJson["profile_lhand"].Value)]);

					// TempList[6] to [9] hold the off-hand ids just read, so a slot sent as "null"
					// adds nothing to the points.
					if(TempList[6] != "null")
					{
						profilePoints = profilePoints + int.Parse(CharacterData.Data.Inv_Items.Item_Weight[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(myJson["profile_ohand1"].Value)]);
					}

					if(TempList[7] != "null")
					{
						profilePoints = profilePoints + int.Parse(CharacterData.Data.Inv_Items.Item_Weight[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(myJson["profile_ohand2"].Value)]);
					}

					if(TempList[8] != "null")
					{
						profilePoints = profilePoints + int.Parse(CharacterData.Data.Inv_Items.Item_Weight[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(myJson["profile_ohand3"].Value)]);
					}

					if(TempList[9] != "null")
					{
						profilePoints = profilePoints + int.Parse(CharacterData.Data.Inv_Items.Item_Weight[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(myJson["profile_ohand4"].Value)]);
					}

					// TempList layout: 0 id, 1 name, 2 head, 3 body, 4 right hand, 5 left hand,
					// 6–9 off-hands, 10 weight, 11 points.
					TempList.Add(profileWeight);
					
					TempList.Add(profilePoints.ToString());
					
					CharacterData.Data.chara.EquipedProfileUIDs.Add(TempList);
					
					// The first profile in the reply becomes the equipped loadout.
					if(i == 0)
					{
						// Only the first profile sets the equipped ids. Later profiles are only
						// stored.
						CharacterData.Data.chara.Equiped_Head_Item_UID = CharacterData.Data.chara.EquipedProfileUIDs[0][2];
						
						CharacterData.Data.chara.Equiped_Body_Item_UID = CharacterData.Data.chara.EquipedProfileUIDs[0][3];
						
						CharacterData.Data.chara.Equiped_Head_Item_ID = CharacterData.Data.ReturnItemId(CharacterData.Data.chara.EquipedProfileUIDs[0][2]);
						
						CharacterData.Data.chara.Equiped_Body_Item_ID = CharacterData.Data.ReturnItemId(CharacterData.Data.chara.EquipedProfileUIDs[0][3]);

						// The body item must be in the inventory. Its energy and secondary text
						// become the player's bases.
						CharacterData.Data.chara.PlayerEnergyBase = float.Parse(CharacterData.Data.Inv_Items.Item_Base_Energy[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(myJson["profile_body"].Value)]);
						
						// Health base is taken from the body item's secondary stat and energy from
						// its energy stat.
						CharacterData.Data.chara.PlayerHealthBase = float.Parse(CharacterData.Data.Inv_Items.Item_Base_Secondary[CharacterData.Data.Inv_Items.Item_Unigue_ID.IndexOf(myJson["profile_body"].Value)]);
						
						CharacterData.Data.chara.Equiped_R_Weapon_Item_UID = CharacterData.Data.chara.EquipedProfileUIDs[0][4];
						
						CharacterData.Data.chara.Equiped_L_Weapon_Item_UID = CharacterData.Data.chara.EquipedProfileUIDs[0][5];

						CharacterData.Data.chara.Equiped_R_Weapon_Item_ID = CharacterData.Data.ReturnItemId(CharacterData.Data.chara.EquipedProfileUIDs[0][4]);
						
						CharacterData.Data.chara.Equiped_L_Weapon_Item_ID = CharacterData.Data.ReturnItemId(CharacterData.Data.chara.EquipedProfileUIDs[0][5]);
						
						CharacterData.Data.chara.Equiped_Offhand_1_Item_UID = CharacterData.Data.chara.EquipedProfileUIDs[0][6];
						
						CharacterData.Data.chara.Equiped_Offhand_2_Item_UID = CharacterData.Data.chara.EquipedProfileUIDs[0][7];
						
						CharacterData.Data.chara.Equiped_Offhand_3_Item_UID = CharacterData.Data.chara.EquipedProfileUIDs[0][8];
						
						CharacterData.Data.chara.Equiped_Offhand_4_Item_UID = CharacterData.Data.chara.EquipedProfileUIDs[0][9];

						// These test for a null reference. An empty slot arrives as the text
						// "null", which passes the test and is handed to ReturnItemId.
						if(CharacterData.Data.chara.Equiped_Offhand_1_Item_UID != null)
						    CharacterData.Data.chara.Equiped_Offhand_1_Item_ID = CharacterData.Data.ReturnItemId(CharacterData.Data.chara.EquipedProfileUIDs[0][6]);

						if(CharacterData.Data.chara.Equiped_Offhand_2_Item_UID != null)
						    CharacterData.Data.chara.Equiped_Offhand_2_Item_ID = CharacterData.Data.ReturnItemId(CharacterData.Data.chara.EquipedProfileUIDs[0][7]);

						if(CharacterData.Data.chara.Equiped_Offhand_3_Item_UID != null)
						    CharacterData.Data.chara.Equiped_Offhand_3_Item_ID = CharacterData.Data.ReturnItemId(CharacterData.Data.chara.EquipedProfileUIDs[0][8]);
						
						if(CharacterData.Data.chara.Equiped_Offhand_4_Item_UID != null)
						    CharacterData.Data.chara.Equiped_Offhand_4_Item_ID = CharacterData.Data.ReturnItemId(CharacterData.Data.chara.EquipedProfileUIDs[0][9]);
					}
				}

				if(Inventory.MyItemInventory)
				{
					// The player is told to check its equipment and then to decide its weapon
					// bullets, in that order.
					Inventory.MyItemInventory.Player.SendMessage("StartCheckEquipment");
					
					Inventory.MyItemInventory.Player.SendMessage("DecideWeaponsBullets");
				}
				// Test mode sends the local player and the test player their messages and loads no
				// scene.
				if(isTestMode)
				{
					PlayerScript.LocalPlayerScript.SendMessage("StartCheckEquipment");
					
					TestPlayer.TheTestPlayer.SendMessage("GetAllWeapons");
				}
				else if(!PhotonNetwork.connected && Application.loadedLevelName != "Tutorial")
				{
					// Outside Photon and outside the tutorial, a newly registered player goes to
					// the tutorial once and Registered is cleared. Everyone else goes to scene 2
					// with the loading overlay shown.
					if(Registered)
					{
						Application.LoadLevel("Tutorial");
						
						Registered = false;
					}
					else
					{
						if(Loading.LoadingScreen)
                            Loading.LoadingScreen.StartLoading();
						
						Application.LoadLevel(2);
					}
				}
				else if(Application.loadedLevel != 2)//If he is in any scene but the lobby, send him to the lobby
				{
					UnityEngine.Debug.Log("Load Profiles");
					
					// This branch also covers a disconnected player in the tutorial, who is moved
					// to scene 2 unless the tutorial is scene 2.
					Application.LoadLevel(2);
				}
			}
			else if(Request == "UpdateProfile")//Request
			{				
				string[] Returned = e.data.list[1].ToString().Substring(1, e.data.list[1].ToString().Length - 2).Split(separators, StringSplitOptions.None);
		
				for(int i = 0; i < Returned.Length; i++)
				{
					if(i == 0)
					{
						if(Returned[i][Returned[i].Length -1] != '}')
							myJson = JSON.Parse(Returned[i] + "}");
						else
							myJson = JSON.Parse(Returned[i]);
					}
					else if(i == Returned.Length - 1)
					{
						myJson = JSON.Parse("{" + Returned[Returned.Length -1]);
					}
					else
					{
						myJson = JSON.Parse("{" + Returned[i] + "}");
					}
					
					// Only five profiles are checked. An unknown id falls back to profile 0 and
					// overwrites it.
					int j = 0;//Check which profile we are trying to change by checking the unique Id

					// Checking profiles 1 to 4 needs at least five stored profiles. With fewer, an
					// id that does not match the earlier ones makes the index throw.
					if(CharacterData.Data.chara.EquipedProfileUIDs[0][0] == myJson["profile_id"].Value)
					{
						j = 0;
					}
					else if(CharacterData.Data.chara.EquipedProfileUIDs[1][0] == myJson["profile_id"].Value)
					{
						j = 1;
					}
					else if(CharacterData.Data.chara.EquipedProfileUIDs[2][0] == myJson["profile_id"].Value)
					{
						j = 2;
					}
					else if(CharacterData.Data.chara.EquipedProfileUIDs[3][0] == myJson["profile_id"].Value)
					{
						j = 3;
					}
					else if(CharacterData.Data.chara.EquipedProfileUIDs[4][0] == myJson["profile_id"].Value)
					{
						j = 4;
					}

					//Update individual component
					CharacterData.Data.chara.EquipedProfileUIDs[j][1] = myJson["profile_name"].Value;
					
					// Fields are overwritten in place, so the weight and points at 10 and 11 keep
					// their values from the last full refresh.
					CharacterData.Data.chara.EquipedProfileUIDs[j][2] = myJson["profile_head"].Value;
					
					CharacterData.Data.chara.EquipedProfileUIDs[j][3] = myJson["profile_body"].Value;
					
					CharacterData.Data.chara.EquipedProfileUIDs[j][4] = myJson["profile_rhand"].Value;
					
					CharacterData.Data.chara.EquipedProfileUIDs[j][5] = myJson["profile_lhand"].Value;
					
					CharacterData.Data.chara.EquipedProfileUIDs[j][6] = myJson["profile_ohand1"].Value;
					
					CharacterData.Data.chara.EquipedProfileUIDs[j][7] = myJson["profile_ohand2"].Value;
					
					CharacterData.Data.chara.EquipedProfileUIDs[j][8] = myJson["profile_ohand3"].Value;
					
					CharacterData.Data.chara.EquipedProfileUIDs[j][9] = myJson["profile_ohand4"].Value;

					List<float> r1val = new List<float>();
					List<float> r2val = new List<float>();
					List<float> r3val = new List<float>();
					List<float> r4val = new List<float>();
					List<float> r5val = new List<float>();
					List<float> r6val = new List<float>();
					
					if(myJson["profile_effects"].Value == "null")
					{
						for(int h = r1val.Count; h < 5; h++)
						{
							r1val.Add(300);
							
							r2val.Add(300);
							
							r3val.Add(300);
							
							r4val.Add(300);
							
							r5val.Add(300);
							
							r6val.Add(300);
						}

						UpdateProfile("profile_effects", "300,300,300,300,300,300|300,300,300,300,300,300|300,300,300,300,300,300|300,300,300,300,300,300|300,300,300,300,300,300", myJson["profile_id"].Value);
					}
					else
					{
						char [] separators2 = new char[]{'|'};
						
						string[] r1stringvals = myJson["profile_effects"].Value.Split(separators2);

						separators2 = new char[]{','};

						for(int h = 0; h < r1stringvals.Length; h++)
						{
							string [] r2stringvals = r1stringvals[h].Split(separators2);
							
							if(r2stringvals.Length > 0)
							{
								r1val.Add(float.Parse(r2stringvals[0], CultureInfo.InvariantCulture));
							}
							
							if(r2stringvals.Length > 1)
							{
								r2val.Add(float.Parse(r2stringvals[1], CultureInfo.InvariantCulture));
							}
							
							if(r2stringvals.Length > 2)
							{
								r3val.Add(float.Parse(r2stringvals[2], CultureInfo.InvariantCulture));
							}
							
							if(r2stringvals.Length > 3)
							{
								r4val.Add(float.Parse(r2stringvals[3], CultureInfo.InvariantCulture));
							}
							
							if(r2stringvals.Length > 4)
							{
								r5val.Add(float.Parse(r2stringvals[4], CultureInfo.InvariantCulture));
							}
							
							if(r2stringvals.Length > 5)
							{
								r6val.Add(float.Parse(r2stringvals[5], CultureInfo.InvariantCulture));
							}

						}
						
						for(int h = r1val.Count; h < 5; h++)
						{
							r1val.Add(300);
							
							r2val.Add(300);
							
							r3val.Add(300);
							
							r4val.Add(300);
							
							r5val.Add(300);
							
							r6val.Add(300);
						}
					}

					// The channel lists for this profile are replaced, not merged.
					CharacterData.Data.chara.EquipedProfileR[j] =r1val;
					
					CharacterData.Data.chara.EquipedProfileG[j] = r2val;
					
					CharacterData.Data.chara.EquipedProfileB[j] = r3val;
					
					CharacterData.Data.chara.EquipedProfileREm[j] = r4val;
					
					CharacterData.Data.chara.EquipedProfileGEm[j] = r5val;
					
					CharacterData.Data.chara.EquipedProfileBEm[j] = r6val;
				}
			}
			else if(Request == "CreateGuild")//Request
			{
				myJson = JSON.Parse(e.data.list[1].ToString().Substring(1, e.data.list[1].ToString().Length - 2));
				
				CharacterData.Data.chara.GuildPoints = myJson["guild_points"].Value;
				
				CharacterData.Data.chara.GuildName = myJson["guild_name"].Value;

				CharacterData.Data.chara.GuildIcon = myJson["guild_icon"].Value;
				
				// The creator role is set locally, not read from the reply.
				CharacterData.Data.chara.GuildRole = "Creator";
				
				// Adding the guild to the leaderboard first is what lets RetIconName find its icon
				// a few steps below.
				Leaderboards.AllLeaderBoards.AddGuild(myJson["guild_name"].Value, int.Parse(myJson["guild_points"].Value), myJson["guild_icon"].Value);
				
				if(UI_NEW_CONTROLLER.MyUI)
				{
					UI_NEW_CONTROLLER.MyUI.GuildName.text = CharacterData.Data.chara.GuildName;
					
					UI_NEW_CONTROLLER.MyUI.Guild.ReadGuildStats();
				
					UI_NEW_CONTROLLER.MyUI.Guild.GuildName.text = CharacterData.Data.chara.GuildName;
				
					UI_NEW_CONTROLLER.MyUI.Guild.GuildIcon.enabled = true;
					
					UI_NEW_CONTROLLER.MyUI.Guild.GuildIcon.sprite = UI_NEW_CONTROLLER.MyUI.Guild.ReturnGuildIcon(Leaderboards.AllLeaderBoards.RetIconName(CharacterData.Data.chara.GuildName));
				}
				
				// RefreshPlayer then loads the server's view of the player's guild fields.
				RefreshPlayer();
			}
			else if(Request == "JoinGuild")//Request
			{
				myJson = JSON.Parse(e.data.list[1].ToString().Substring(1, e.data.list[1].ToString().Length - 2));
				
				CharacterData.Data.chara.GuildPoints = myJson["guild_points"].Value;
				
				CharacterData.Data.chara.GuildName = myJson["guild_name"].Value;

				CharacterData.Data.chara.GuildIcon = myJson["guild_icon"].Value;
				
				// Joining does not add the guild to the leaderboard, so the icon lookup below
				// finds it only if a guild search has already listed it.
				CharacterData.Data.chara.GuildRole = "Member";
				
				if(UI_NEW_CONTROLLER.MyUI)
				{
					UI_NEW_CONTROLLER.MyUI.GuildName.text = CharacterData.Data.chara.GuildName;
					
					UI_NEW_CONTROLLER.MyUI.Guild.ReadGuildStats();
				
					UI_NEW_CONTROLLER.MyUI.Guild.GuildName.text = CharacterData.Data.chara.GuildName;
				
					UI_NEW_CONTROLLER.MyUI.Guild.GuildIcon.enabled = true;
					
					UI_NEW_CONTROLLER.MyUI.Guild.GuildIcon.sprite = UI_NEW_CONTROLLER.MyUI.Guild.ReturnGuildIcon(Leaderboards.AllLeaderBoards.RetIconName(CharacterData.Data.chara.GuildName));
				}
				
				RefreshPlayer();
			}
			else if(Request == "GiveGuildCrystals")//Request
			{
				myJson = JSON.Parse(e.data.list[1].ToString().Substring(1, e.data.list[1].ToString().Length - 2));
				
				CharacterData.Data.chara.Crystals = int.Parse(myJson["pure_crystals"].Value);
				
				// Both counts are replaced with the server's totals.
				CharacterData.Data.chara.GuildCrystals = int.Parse(myJson["guild_crystals"].Value);
				
				if(UI_NEW_CONTROLLER.MyUI)
				{
					// The crystal amount is passed to the guild menu as text.
					UI_NEW_CONTROLLER.MyUI.Guild.SendMessage("AssignCrystalsAmmount", myJson["guild_crystals"].Value);
				}
			}
			else if(Request == "DeleteGuild")//Request
			{
				if(UI_NEW_CONTROLLER.MyUI)
				{
					// RemoveGuild receives the guild name before the local fields are cleared
					// below.
					UI_NEW_CONTROLLER.MyUI.Guild.RemoveGuild(CharacterData.Data.chara.GuildName);
				}

				CharacterData.Data.chara.GuildPoints = string.Empty;
				
				CharacterData.Data.chara.GuildName = string.Empty;
					
				CharacterData.Data.chara.GuildIcon = string.Empty;
				
				// A player left without a guild keeps the role Member.
				CharacterData.Data.chara.GuildRole = "Member";
					
				if(UI_NEW_CONTROLLER.MyUI)
				{
					UI_NEW_CONTROLLER.MyUI.GuildName.text = "No Guild";

					UI_NEW_CONTROLLER.MyUI.Guild.ReadGuildStats();
					
					UI_NEW_CONTROLLER.MyUI.Guild.GuildName.text = string.Empty;

					UI_NEW_CONTROLLER.MyUI.Guild.GuildIcon.enabled = false;
				}
			}
			else if(Request == "LeaveGuild")//Request
			{
				CharacterData.Data.chara.GuildPoints = string.Empty;
				
				CharacterData.Data.chara.GuildName = string.Empty;
				
				CharacterData.Data.chara.GuildIcon = string.Empty;

				CharacterData.Data.chara.GuildRole = "Member";

				if(UI_NEW_CONTROLLER.MyUI)
				{
					UI_NEW_CONTROLLER.MyUI.GuildName.text = "No Guild";

					UI_NEW_CONTROLLER.MyUI.Guild.ReadGuildStats();
					
					UI_NEW_CONTROLLER.MyUI.Guild.GuildName.text = string.Empty;

					UI_NEW_CONTROLLER.MyUI.Guild.GuildIcon.enabled = false;
				}
			}
			else if(Request == "RefreshGuildMembers" || Request == "ChangeGuildRole" || Request == "KickPlayer")
			{
				// An empty member list ends the reply with the shared tail applied early.
				if(e.data.list[1].ToString() == "[]")
                {
                    tries = 0;

                    StopCoroutine("Resend");

                    WaitingForAnswer = false;
                
                    if(AllJsons.Count > 0)
                        AllJsons.RemoveAt(0);

                    Invoke("SendJsons", .01f);

                    return;
                }
				
				// Members are parsed only when the menu controller exists. Without it the reply is
				// not read.
				if(UI_NEW_CONTROLLER.MyUI)
				{
					separators = new string[]{"},{"};
					
					string[] Returned = e.data.list[1].ToString().Substring(1, e.data.list[1].ToString().Length - 2).Split(separators, StringSplitOptions.None);
					bool done = false;

					for(int i = 0; i < Returned.Length; i++)
					{
						if(i == 0)
						{
							if(Returned[i][Returned[i].Length -1] != '}')
								myJson = JSON.Parse(Returned[i] + "}");
							else
                            {
								// done marks the final member of this reply.
								done = true;
								myJson = JSON.Parse(Returned[i]);
                            }
						}
						else if(i == Returned.Length - 1)
						{
							done = true;
							myJson = JSON.Parse("{" + Returned[Returned.Length -1]);
						}
						else
						{
							myJson = JSON.Parse("{" + Returned[i] + "}");
						}

						UI_NEW_CONTROLLER.MyUI.Guild.AddMembers(myJson["nickname"].Value, myJson["user_guildrole"].Value, myJson["user_level"].Value, myJson["user_seasonpts"].Value, done);
					}
				}
			}
			else if(Request == "AddGuildXP")//Request 
			{
				
			}
			else if(Request == "ChangeGuildState")//Request
			{
				
			}
			else if(Request == "SearchGuild")//Request
			{
				if(e.data.list[1].ToString() == "[]")
                {
					// "No guilds" is shown only when the first page is empty.
					if(UI_NEW_CONTROLLER.MyUI && LastGuildPageChecked == 1)
					{
						UI_NEW_CONTROLLER.MyUI.Guild.NoGuilds();
					}
                
                    tries = 0;

                    // The guild leaderboard is sorted and drawn even when the page is empty.
                    Leaderboards.AllLeaderBoards.SendMessage("SortGuild");
                    
                    LastGuildPageChecked = 1;

                    StopCoroutine("Resend");

                    WaitingForAnswer = false;
                
                    if(AllJsons.Count > 0)
                        AllJsons.RemoveAt(0);

                    Invoke("SendJsons", .01f);

                    return;
                }

				separators = new string[]{"},{"};
				
				string[] Returned = e.data.list[1].ToString().Substring(1, e.data.list[1].ToString().Length - 2).Split(separators, StringSplitOptions.None);
				
				// isPublic is set for each guild from guild_state, and only the exact text Public
				// counts as public.
				bool isPublic = false;
				bool isLastGuild = false;
				
				// A page of 40 or more guilds is treated as full, so the next page is requested. A
				// shorter page ends paging, resets to page 1 and sorts the list once its guilds are in.
				if(Returned.Length >= 40)
				{
					// The page number is raised and the next page requested before this page's
					// guilds are added.
					LastGuildPageChecked++;
					
					ReturnAllGuilds(LastGuildPageChecked);
				}
				else
				{
					isLastGuild = true;
					
					LastGuildPageChecked = 1;
				}

				for(int i = 0; i < Returned.Length; i++)
				{
					if(i == 0)
					{
						if(Returned[i][Returned[i].Length -1] != '}')
							myJson = JSON.Parse(Returned[i] + "}");
						else
							myJson = JSON.Parse(Returned[i]);
					}
					else if(i == Returned.Length - 1)
					{
						myJson = JSON.Parse("{" + Returned[Returned.Length -1]);
					}
					else
					{
						myJson = JSON.Parse("{" + Returned[i] + "}");
					}
					
					if(UI_NEW_CONTROLLER.MyUI)
					{
						if(myJson["guild_state"].Value == "Public")
						{
							isPublic = true;
						}
						else
						{
							isPublic = false;
						}
						
						// Only the last guild on a final page is flagged as the last guild.
						if(i != Returned.Length - 1)
						{
							UI_NEW_CONTROLLER.MyUI.Guild.AddGuild(myJson["guild_name"].Value, myJson["guild_points"].Value, int.Parse(myJson["guild_cmembers"].Value), int.Parse(myJson["guild_mmembers"].Value), myJson["guild_lvl"].Value, myJson["guild_xp"].Value, isPublic, false);
						}
						else
						{
							UI_NEW_CONTROLLER.MyUI.Guild.AddGuild(myJson["guild_name"].Value, myJson["guild_points"].Value, int.Parse(myJson["guild_cmembers"].Value), int.Parse(myJson["guild_mmembers"].Value), myJson["guild_lvl"].Value, myJson["guild_xp"].Value, isPublic, isLastGuild);
						}
					}

					// Every guild on the page is added to the leaderboard, with or without the
					// menu, and a guild already listed gets its new points.
					Leaderboards.AllLeaderBoards.AddGuild(myJson["guild_name"].Value, int.Parse(myJson["guild_points"].Value), myJson["guild_icon"].Value);
				}
				
				// After a full page the list is not sorted yet. Sorting waits for the final,
				// shorter page.
				if(isLastGuild)
					Leaderboards.AllLeaderBoards.SendMessage("SortGuild");
			}
		}
		catch(Exception ex)
		{
			// When a handler throws, the exception is logged and the shared tail below is still
			// applied, so the answered request leaves the queue and the next one is sent.
			UnityEngine.Debug.Log(ex.ToString());
		}

		// Shared tail for a handled reply. It resets the retry count, stops the
		// dropped-connection watchdog, removes the answered request from the front of AllJsons
		// and sends the next queued request after 0.01 s. The early-return branches for empty
		// lists repeat these same steps because they skip this block.
		tries = 0;

		// Stopping by name ends the watchdog started for this reply.
		StopCoroutine("Resend");

		WaitingForAnswer = false;
		
		// The front entry of the queue is taken to be the request this reply answered.
		if(AllJsons.Count > 0)
			AllJsons.RemoveAt(0);

		// The next send is handed to Invoke with a short delay instead of calling SendJsons
		// directly from inside the reply handler.
		Invoke("SendJsons", .01f);
	}

	#endregion
}
