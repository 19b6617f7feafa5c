/*
 * Connects to a game server over a TCP socket as an administrator, keeps a table of registered
 * players and who is online, and lets the administrator send a text to chosen players. Each
 * request is one line of fields joined by tab-comma-tab. Its tag goes onto a queue, and Read is
 * invoked half a second later to take one length-prefixed reply and handle it by the oldest tag.
 * After the login reply, the registered list is requested every 30 seconds, and each registered
 * reply triggers the online request. Player data sits in parallel lists that share one index per
 * username, drawn by OnGUI.
 */
using UnityEngine;
using System;
using System.Net.Sockets; //Neded for the TcpClient class
using System.IO;
using System.Text;
using SimpleJSON;
using System.Collections.Generic; 

public class AdminManager : MonoBehaviour
{
    public string PlayerName;   //  The Player's Name           

    public static string Host = "203.0.113.5";    //  The String the player needs to connect           
    private Int32 Port = 7890;           //  The port the player needs to connect, same as server's                  

    internal Boolean socketReady = false; //  Boolean to not run many methods before socket is setup and connected to the server.                  
    internal bool loggedIn;        //  Boolean that determines if slection of player is logged in or not.

    public bool ResetAccount;

    //------------------------------------------------------------

    private TcpClient mySocket;                                                 //  The socket that connects to the server. 
    private NetworkStream theStream;                                            //  Stream that the socket will give and receive data  
    private StreamWriter theWriter;                                             //  Used to write data to the server throughout the game.               
    private StreamReader theReader;                                             //  Used to read data that the client receives. 

    private JSONNode myJson;            //  JSON Object that is used to deserialize strings.

    //  Just used if variables are not enough.  
    private List<string> WhatYouSend = new List<string>();
    /// <summary>
    /// Holds the body of the latest reply, read by the branch that handles it.
    /// </summary>
    private string ReadValue = string.Empty;
    /// <summary>
    /// Pieces of the last list reply after splitting; reused by both the registered and the online
    /// branches.
    /// </summary>
    private string[] ReturnValues;

    //------------------------------------------------------------
    //  Registered Players
    private List<string> PlayersRegisteredUserName = new List<string>();
    private List<string> PlayersRegisteredNickName = new List<string>();
    private List<string> PlayersRegisteredLevel = new List<string>();
    private List<string> PlayersRegisteredXp = new List<string>();
    private List<string> PlayersRegisteredGuild = new List<string>();
    private List<string> PlayersRegisteredGuildRole = new List<string>();
    private List<string> PlayersRegisteredSeasonPts = new List<string>();
    private List<string> PlayersRegisteredSeasonPtsTotal = new List<string>();
    /// <summary>
    /// Both flag lists get a false entry whenever a new username is added, so every list keeps the
    /// same count and OnGUI can index all of them with PlayersOnline.Count.
    /// </summary>
    private List<bool> PlayersOnline = new List<bool>();
    private List<bool> PlayersSendMessageTo = new List<bool>();
    //------------------------------------------------------------

    //  Messaging Window
    private string message = string.Empty;  //  Used to write the message.
    /// <summary>
    /// Switches OnGUI between the player table and the message composer.
    /// </summary>
    private bool MessageWindow = false;
    private bool MessageToall = false;
    private bool OnlyIfLoggedIn = false;
    private string messageSend;

    void Start()
    {
        SetUpSocketAndLogin();
    }

    //  Setting up the socket, creating reader and writer obects and trying to login the specified acount above.
    void SetUpSocketAndLogin()
    {
        try
        {
            // The constructor connects at once; if it throws, the catch logs it and socketReady
            // stays false, so Read and closeSocket do nothing.
            mySocket = new TcpClient(Host, Port);
            theStream = mySocket.GetStream();
            // With no timeout, ReadLine in Read waits until the server sends a line.
            theStream.ReadTimeout = System.Threading.Timeout.Infinite;
            theWriter = new StreamWriter(theStream);
            theReader = new StreamReader(theStream);

            //  Login Code
            string TryToLogin = "Login" + "\t" + "," + "\t" + "Administrator" + "\t" + "," + "\t" + "<ADMIN_PASSWORD>" + "\r\n";
            // The tag is queued before the write so that Read, which handles the oldest tag, can
            // tell which request this reply answers.
            WhatYouSend.Add("LoginAdmin");
            Invoke("Read", 0.5f);

            // Set before the write so the scheduled Read, which runs half a second later, finds
            // the socket ready.
            socketReady = true;
            theWriter.Write(TryToLogin);
            theWriter.Flush();
        }
        catch (Exception e)
        {
            Debug.LogError("Socket error: " + e.ToString());
        }
    }

    //  The method is called every 30 seconds when the user is logged inj
    void ReturnRegisteredPlayers()
    {
        // Commands with no arguments are just the command name and a newline.
        string TryToLogin = "GetAllRegisteredPlayers" + "\n";
        Debug.Log(TryToLogin);
        WhatYouSend.Add("ReturnRegister");
        theWriter.Write(TryToLogin);
        theWriter.Flush();
        Invoke("Read", 0.5f);
    }

    /// <summary>
    /// Called only from the registered-players branch of Read, so the online flags are refreshed
    /// right after each registered list.
    /// </summary>
    void ReturnOnlinePlayers()
    {
        string TryToLogin = "GetOnlinePlayers" + "\n";
        Debug.Log(TryToLogin);
        WhatYouSend.Add("ReturnOnline");
        theWriter.Write(TryToLogin);
        theWriter.Flush();
        Invoke("Read", 0.5f);
    }

    void OnApplicationQuit()
    {
        closeSocket();
    }


    public void closeSocket()
    {
        // Returns early if never connected or already closed, so a second call does nothing.
        if (!socketReady)
            return;
        theWriter.Close();
        theReader.Close();
        mySocket.Close();
        socketReady = false;
    }

    /// <summary>
    /// Reads one reply: a length line, then that many characters of body, handled by the tag at the
    /// head of WhatYouSend.
    /// </summary>
    void Read()
    {
        if (socketReady)
        {
            {
                ReadValue = string.Empty;
                ReadValue = theReader.ReadLine();

                // One blank line before the length is skipped, such as a line ending left over
                // from the previous body.
                if (ReadValue.Trim() == string.Empty)
                {
                    ReadValue = theReader.ReadLine();
                }

                // int.Parse throws on a non-numeric line; a negative length throws a
                // FormatException of its own.
                int InputLength = int.Parse(ReadValue);
                if (InputLength < 0)
                    throw new FormatException("Invalid message length: " + InputLength);
                ReadValue = ReadMessageBody(InputLength);

                print(ReadValue);

                myJson = new JSONNode();

                //  Once logged in, the registered players are requested every 30 seconds.
                if (WhatYouSend[0] == "LoginAdmin")
                {
                    loggedIn = true;
                    // The first request goes out 0.5 seconds after login, then one every 30
                    // seconds.
                    InvokeRepeating("ReturnRegisteredPlayers", 0.5f, 30);
                }
                //  The response from the server containing all registered Players
                else if (WhatYouSend[0] == "ReturnRegister")
                {
                    string[] ReturnsplitValues = { "},{" };
                    // The body is a JSON array of objects. Trimming the brackets and splitting on
                    // "},{" leaves pieces that lost their braces, e.g.
                    // [{"username":"a"},{"username":"b"}] gives {"username":"a" and
                    // "username":"b"}, which the branches below repair before parsing.
                    ReturnValues = ReadValue.Substring(1, ReadValue.Length - 2).Split(ReturnsplitValues, StringSplitOptions.RemoveEmptyEntries);

                    for (int a = 0; a < ReturnValues.Length; a++)
                    {
                        if (a == 0)
                        {
                            // With a single object, the first piece is also the last and still
                            // ends in '}', so it is parsed as is.
                            if (ReturnValues[a][ReturnValues[a].Length - 1] != '}')
                                myJson = JSON.Parse(ReturnValues[a] + "}");
                            else
                                myJson = JSON.Parse(ReturnValues[a]);
                        }
                        else if (a == ReturnValues.Length - 1)
                            myJson = JSON.Parse("{" + ReturnValues[ReturnValues.Length - 1]);
                        else
                            myJson = JSON.Parse("{" + ReturnValues[a] + "}");

                        // Known usernames are updated in place; the nickname keeps the value from
                        // when the player was first added.
                        if (PlayersRegisteredUserName.Contains(myJson["username"].Value))
                        {
                            int indexChange = PlayersRegisteredUserName.IndexOf(myJson["username"].Value);

                            PlayersRegisteredGuild[indexChange] = myJson["user_guildid"].Value;

                            if (myJson["user_guildid"].Value.ToString().ToLower() == "null")
                                PlayersRegisteredGuildRole[indexChange] = string.Empty;
                            else
                                PlayersRegisteredGuildRole[indexChange] = myJson["user_guildrole"].Value;

                            PlayersRegisteredLevel[indexChange] = myJson["user_level"].Value;
                            PlayersRegisteredXp[indexChange] = myJson["user_experience"].Value;
                            PlayersRegisteredSeasonPts[indexChange] = myJson["user_seasonpts"].Value;
                            PlayersRegisteredSeasonPtsTotal[indexChange] = myJson["user_totalspts"].Value;
                        }
                        else
                        {

                            PlayersRegisteredUserName.Add(myJson["username"].Value);
                            PlayersRegisteredNickName.Add(myJson["nickname"].Value);

                            // New players with no guild are shown as guild "none" with role "-".
                            if (myJson["user_guildid"].Value.ToString().ToLower() == "null")
                            {
                                PlayersRegisteredGuildRole.Add("-");
                                PlayersRegisteredGuild.Add("none");
                            }
                            else
                            {
                                PlayersRegisteredGuildRole.Add(myJson["user_guildrole"].Value);
                                PlayersRegisteredGuild.Add(myJson["user_guildid"].Value);
                            }

                            PlayersRegisteredLevel.Add(myJson["user_level"].Value);
                            PlayersRegisteredXp.Add(myJson["user_experience"].Value);
                            PlayersRegisteredSeasonPts.Add(myJson["user_seasonpts"].Value);
                            PlayersRegisteredSeasonPtsTotal.Add(myJson["user_totalspts"].Value);
                            PlayersOnline.Add(false);
                            PlayersSendMessageTo.Add(false);
                        }
                    }

                    ReturnOnlinePlayers();
                }

                else if (WhatYouSend[0] == "ReturnOnline")
                {
                    // Clearing every flag first means anyone missing from this reply shows as
                    // offline.
                    for (int a = 0; a < PlayersOnline.Count; a++)
                        PlayersOnline[a] = false;

                    // An empty list "[]" skips this block, so every online flag stays cleared.
                    if (ReadValue.Trim() != "[]")
                    {
                        string[] OnlineplitValues = { "," };
                        // The body is split on commas, and each piece from its third character on
                        // is looked up as a username; pieces that match no registered player are
                        // ignored.
                        ReturnValues = ReadValue.Substring(0, ReadValue.Length - 2).Split(OnlineplitValues, StringSplitOptions.None);

                        for (int a = 0; a < ReturnValues.Length; a++)
                        {
                            if (PlayersRegisteredUserName.Contains(ReturnValues[a].Substring(2, ReturnValues[a].Length - 2)))
                            {
                                int indexChange = PlayersRegisteredUserName.IndexOf(ReturnValues[a].Substring(2, ReturnValues[a].Length - 2));
                                PlayersOnline[indexChange] = true;
                            }
                        }
                    }
                }

                else if (WhatYouSend[0] == "Sending Message")
                {

                }
                // Removes the handled tag, so replies must arrive in the same order as the
                // requests.
                WhatYouSend.RemoveAt(0);
            }
        }
    }

    //  Reads up to the given number of characters, growing only with the data actually received.
    private string ReadMessageBody(int length)
    {
        StringBuilder received = new StringBuilder();
        // The buffer is capped at 4096 characters; longer bodies are read in several passes, and a
        // length of 0 skips the loop and returns an empty string.
        char[] buffer = new char[Math.Min(length, 4096)];
        while (received.Length < length)
        {
            int count = theReader.Read(buffer, 0, Math.Min(buffer.Length, length - received.Length));
            // A read of zero means the stream ended; the loop stops and returns fewer characters
            // than the length asked for.
            if (count <= 0)
                break;
            received.Append(buffer, 0, count);
        }
        return received.ToString();
    }

    void OnGUI()
    {
        GUILayout.BeginHorizontal();
        // The returned value is discarded, so this toggle only shows the login state.
        GUILayout.Toggle(loggedIn, "LOGGED IN");
        GUILayout.EndHorizontal();

        MessageWindow = GUILayout.Toggle(MessageWindow, "MESSAGE WINDOW", GUILayout.Width(200));
        if (MessageWindow)
        {
            GUILayout.Space(10);
            // Each row has a checkbox that marks that player as a recipient.
            for (int i = 0; i < PlayersOnline.Count; i++)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label(PlayersRegisteredUserName[i], GUILayout.Width(150));
                GUILayout.Label(PlayersRegisteredNickName[i], GUILayout.Width(150));
                PlayersSendMessageTo[i] = GUILayout.Toggle(PlayersSendMessageTo[i], "");
                GUILayout.EndHorizontal();
            }
            GUILayout.Space(10);
            GUILayout.Label("MESSAGE", GUILayout.Width(100));
            GUILayout.Space(10);
            message = GUILayout.TextField(message, GUILayout.Width(300), GUILayout.Height(150));
            GUILayout.Space(10);
            // Sends only when the text is not empty; the text and the checkboxes are not cleared
            // afterwards.
            if (GUILayout.Button("SEND") && message != string.Empty)
            {
                int Checker = 0;
                // The command is followed by the text and then one field for each selected
                // username, e.g. two ticked players give SendMessageTo, text, name1, name2.
                messageSend = "SendMessageTo" + "\t" + "," + "\t" + message;
                for (int a = 0; a < PlayersSendMessageTo.Count; a++)
                {
                    if (PlayersSendMessageTo[a])
                    {
                        messageSend += "\t" + "," + "\t" + PlayersRegisteredUserName[a];
                        Checker += 1;
                    }
                }

                // If no player is ticked, nothing is sent and no tag is queued.
                if (Checker > 0)
                {
                    messageSend += "\n";
                    Debug.Log(messageSend);
                    WhatYouSend.Add("Sending Message");
                    theWriter.Write(messageSend);
                    theWriter.Flush();
                    // The reply is still read to keep the queue in step, though its branch in Read
                    // does nothing with it.
                    Invoke("Read", 0.5f);
                }
            }
        }
        else
        {
            GUILayout.Space(10);
            GUILayout.BeginHorizontal();
            GUILayout.Label("USERNAME", GUILayout.Width(150));
            GUILayout.Label("NICKNAME", GUILayout.Width(150));
            GUILayout.Label("LEVEL", GUILayout.Width(50));
            GUILayout.Label("EXPERIENCES", GUILayout.Width(150));
            GUILayout.Label("GUILD ID (ROLE)", GUILayout.Width(150));
            GUILayout.Label("SEASON POINTS/TOTAL", GUILayout.Width(150));
            GUILayout.Label("ONLINE", GUILayout.Width(50));
            GUILayout.Space(10);
            GUILayout.EndHorizontal();
            for (int i = 0; i < PlayersOnline.Count; i++)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label(PlayersRegisteredUserName[i], GUILayout.Width(150));
                GUILayout.Label(PlayersRegisteredNickName[i], GUILayout.Width(150));
                GUILayout.Label(PlayersRegisteredLevel[i], GUILayout.Width(50));
                GUILayout.Label(PlayersRegisteredXp[i], GUILayout.Width(150));
                // The guild shows with its role in brackets, e.g. none(-) for a player added with
                // no guild.
                GUILayout.Label(PlayersRegisteredGuild[i] + "(" + PlayersRegisteredGuildRole[i] + ")", GUILayout.Width(150));
                GUILayout.Label(PlayersRegisteredSeasonPts[i] + "/" + PlayersRegisteredSeasonPtsTotal[i], GUILayout.Width(150));
                GUILayout.Toggle(PlayersOnline[i], "", GUILayout.Width(50));
                GUILayout.EndHorizontal();
            }
        }
    }
}
