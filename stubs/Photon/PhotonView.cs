// Stand-in for Photon PUN (offline mode): PhotonView with RPC dispatch to [PunRPC] methods, the Photon.MonoBehaviour base and the RPC/stream types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public enum ViewSynchronization { Off, ReliableDeltaCompressed }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public struct PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public readonly PhotonView photonView;

	internal PhotonMessageInfo(PhotonPlayer player, PhotonView view)
	{
		sender = player;
		photonView = view;
	}
}

public class PhotonStream
{
	readonly List<object> data = new List<object>();
	int read;

	internal PhotonStream(bool write) { isWriting = write; }

	public bool isWriting { get; }
	public bool isReading => !isWriting;
	public void SendNext(object obj) { if (isWriting) data.Add(obj); }
	public object ReceiveNext() => data[read++];
}

public static class PhotonViewExtensions
{
	public static PhotonView GetPhotonView(this GameObject go) => go.GetComponent<PhotonView>();
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView => GetComponent<PhotonView>();
	}
}

public class PhotonView : Photon.MonoBehaviour
{
	public Component observed;
	public ViewSynchronization synchronization;
	[SerializeField] int id, ownerField;
	internal bool instantiated;

	public int viewID
	{
		get => id;
		internal set { id = value; ownerId = value / PhotonNetwork.MaxViewIds; }
	}
	public int ownerId { get => ownerField; private set => ownerField = value; }
	public object[] instantiationData { get; internal set; }
	public bool isSceneView => id / PhotonNetwork.MaxViewIds == 0;
	public PhotonPlayer owner => ownerId == PhotonNetwork.player.ID ? PhotonNetwork.player : PhotonNetwork.room?.players.Find(p => p.ID == ownerId);
	public bool isMine => ownerId == PhotonNetwork.player.ID || (owner == null && PhotonNetwork.isMasterClient);

	public void TransferOwnership(int newOwnerId) { ownerId = newOwnerId; }

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (!Sendable(methodName)) return;
		var room = PhotonNetwork.room;
		if (room != null && (target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered || target == PhotonTargets.AllBufferedViaServer))
			room.buffered.Add((this, methodName, parameters));
		if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return;
		if (target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient) return;
		// AllViaServer and AllBufferedViaServer run at once, inside this call. PUN runs them on
		// the sending client only when the server sends them back, in the same order as on every
		// other client.
		Execute(methodName, parameters);
	}

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		if (targetPlayer == null) { Debug.LogError("RPC - targetPlayer is null"); return; }
		if (Sendable(methodName) && targetPlayer == PhotonNetwork.player) Execute(methodName, parameters);
	}

	bool Sendable(string methodName)
	{
		if (!PhotonNetwork.connected) { Debug.LogError("Cannot send messages when not connected. Either connect to Photon OR use offline mode!"); return false; }
		if (PhotonNetwork.room == null) Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
		return true;
	}

	static readonly Dictionary<Type, MethodInfo[]> rpcMethods = new Dictionary<Type, MethodInfo[]>();

	void Execute(string methodName, object[] parameters)
	{
		parameters = parameters ?? new object[0];
		int called = 0;
		foreach (var mb in GetComponents<UnityEngine.MonoBehaviour>())
		{
			MethodInfo[] methods;
			if (!rpcMethods.TryGetValue(mb.GetType(), out methods))
				rpcMethods[mb.GetType()] = methods = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.IsDefined(typeof(PunRPC), true)).ToArray();
			foreach (var m in methods)
			{
				if (m.Name != methodName) continue;
				var args = Arguments(m.GetParameters(), parameters);
				if (args == null) continue;
				called++;
				if (m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine) mb.StartCoroutine(routine);
			}
		}
		if (called == 0)
			Debug.LogError("PhotonView with ID " + id + " has no method \"" + methodName + "\" marked with the [PunRPC] property that takes " + parameters.Length + " argument(s): " + string.Join(",", parameters.Select(p => p?.GetType().Name ?? "null")));
	}

	object[] Arguments(ParameterInfo[] ps, object[] parameters)
	{
		int n = ps.Length;
		bool info = n > 0 && ps[n - 1].ParameterType == typeof(PhotonMessageInfo);
		if (n - (info ? 1 : 0) != parameters.Length) return null;
		var args = new object[n];
		for (int i = 0; i < parameters.Length; i++)
		{
			Type want = ps[i].ParameterType, got = parameters[i]?.GetType();
			if (got == null || want.IsAssignableFrom(got)) args[i] = parameters[i];
			else if (want.IsEnum && Enum.GetUnderlyingType(want) == got) args[i] = Enum.ToObject(want, parameters[i]);
			else return null;
		}
		if (info) args[n - 1] = new PhotonMessageInfo(PhotonNetwork.player, this);
		return args;
	}

	internal void Serialize()
	{
		var m = observed.GetType().GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		m?.Invoke(observed, BindingFlags.DoNotWrapExceptions, null, new object[] { new PhotonStream(true), new PhotonMessageInfo(PhotonNetwork.player, this) }, null);
	}

	void OnDestroy() { PhotonNetwork.ReleaseViewID(id); }
}
