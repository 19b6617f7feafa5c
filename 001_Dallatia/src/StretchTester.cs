/*
 * Load-tests a Socket.IO server by opening several client sockets from a prefab and having each
 * one log in or register a numbered test account. Login creates the sockets, waits 1.5 seconds,
 * then sends one request per socket and hooks handlers that only write replies to the log;
 * OnApplicationQuit closes every socket.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SocketIO;

public class StretchTester : MonoBehaviour
{

    public GameObject TheSocket;
    private JSONObject arr;
    List<SocketIOComponent> _AllSockets = new List<SocketIOComponent>();

    public int TestPlayers = 5;

    void OnApplicationQuit()
	{
        for (int i = 0; i < _AllSockets.Count; i++)
        {
            _AllSockets[i].Close();
        }
    }

    IEnumerator Login()
    {
        // New sockets are only made while the list is short of TestPlayers; a later run then
        // reuses the existing sockets.
        if (_AllSockets.Count < TestPlayers)
        {
            for (int i = 0; i < TestPlayers; i++)
            {
                GameObject newSocket = Instantiate(TheSocket);
                _AllSockets.Add(newSocket.GetComponent<SocketIOComponent>());
            }
        }
            yield return new WaitForSeconds(1.5f);
            for (int i = 0; i < _AllSockets.Count; i++)
            {
                arr = new JSONObject(JSONObject.Type.ARRAY);
                // Socket i uses account "Test i+1": when AdminManagerNew already lists that user
                // name it logs in, otherwise it registers that name.
                if (GetComponent<AdminManagerNew>().PlayersRegisteredUserName.Contains("Test " + (i +1)))
                {
                    arr.Add("Login");
                    arr.Add("Test " + (i + 1));
                    arr.Add("1234");
                    _AllSockets[i].Emit("login request", arr);
                    _AllSockets[i].On("login response", OnReadLogin);
                }
                else
                {
                    arr.Add("Register");
                    arr.Add("Test " + (i + 1));
                    arr.Add("1234");
                    arr.Add("test&mail.gr");
                    arr.Add("Test " + (i + 1));
                    _AllSockets[i].Emit("register request", arr);
                    _AllSockets[i].On("register response", OnReadLogin);
                }

                _AllSockets[i].On("response", OnRead);

            }
    }

    public void OnReadLogin(SocketIOEvent e)
    {
        Debug.Log(e.data.ToString());
    }

    public void OnRead(SocketIOEvent e)
    {
        Debug.Log(e.data.ToString());
    }
    // Update is called once per frame
    void Update()
    {
    }
}
