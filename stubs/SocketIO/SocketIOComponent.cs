// Stand-in for Socket.IO for Unity: a plain link with no server. It "connects" on Start (open, connect), keeps what the client emits in Emitted, and hands what the host or a test Deliver()s to the handlers on Update, in order. It answers nothing by itself.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SocketIO
{
	public class SocketIOEvent
	{
		public string name;
		public JSONObject data;

		public SocketIOEvent(string name, JSONObject data = null)
		{
			this.name = name;
			this.data = data;
		}

		public override string ToString() { return "SocketIOEvent: " + name + " " + data; }
	}

	public class SocketIOComponent : MonoBehaviour
	{
		public string url = "ws://127.0.0.1:4567/socket.io/?EIO=4&transport=websocket";
		public bool autoConnect = true;
		public bool IsConnected { get; private set; }
		public readonly List<SocketIOEvent> Emitted = new List<SocketIOEvent>();

		private Dictionary<string, List<Action<SocketIOEvent>>> handlers = new Dictionary<string, List<Action<SocketIOEvent>>>();
		private Queue<SocketIOEvent> inbox = new Queue<SocketIOEvent>();

		// Sets the link up afresh, as the asset's Awake does: no handlers, nothing queued, not connected. Start connects.
		public void Awake()
		{
			handlers = new Dictionary<string, List<Action<SocketIOEvent>>>();
			lock (inbox) inbox = new Queue<SocketIOEvent>();
			IsConnected = false;
		}

		public void Start()
		{
			if (autoConnect) Connect();
		}

		public void Update()
		{
			while (true)
			{
				SocketIOEvent ev;
				lock (inbox)
				{
					if (inbox.Count == 0) return;
					ev = inbox.Dequeue();
				}
				List<Action<SocketIOEvent>> list;
				if (handlers.TryGetValue(ev.name, out list))
					foreach (var h in list.ToArray())
						try { h(ev); } catch (Exception x) { Debug.LogException(x); }
			}
		}

		public void Connect()
		{
			if (IsConnected) return;
			IsConnected = true;
			Deliver("open", (JSONObject)null);
			Deliver("connect", (JSONObject)null);
		}

		public void Close()
		{
			if (!IsConnected) return;
			IsConnected = false;
			Deliver("close", (JSONObject)null);
		}

		public void On(string ev, Action<SocketIOEvent> callback)
		{
			List<Action<SocketIOEvent>> list;
			if (!handlers.TryGetValue(ev, out list)) handlers[ev] = list = new List<Action<SocketIOEvent>>();
			list.Add(callback);
		}

		public void Emit(string ev) { Emit(ev, null); }

		public void Emit(string ev, JSONObject data)
		{
			Emitted.Add(new SocketIOEvent(ev, data == null ? null : new JSONObject(data.ToString())));
		}

		public void Deliver(string ev, JSONObject data)
		{
			lock (inbox) inbox.Enqueue(new SocketIOEvent(ev, data));
		}

		public void Deliver(string ev, string json) { Deliver(ev, json == null ? null : new JSONObject(json)); }
	}
}
