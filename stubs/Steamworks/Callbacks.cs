// Stand-in for Steamworks.NET: callbacks and call results, queued and handed out by SteamAPI.RunCallbacks.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	public sealed class Callback<T>
	{
		static readonly List<Callback<T>> registered = new List<Callback<T>>();
		readonly Action<T> m_Func;

		Callback(Action<T> func) { m_Func = func; }

		public static Callback<T> Create(Action<T> func)
		{
			Callback<T> cb = new Callback<T>(func);
			registered.Add(cb);
			return cb;
		}

		internal static void Post(T data)
		{
			SteamAPI.Enqueue(() => {
				foreach (Callback<T> cb in registered.ToArray())
					cb.m_Func(data);
			});
		}
	}

	public sealed class CallResult<T>
	{
		static readonly Dictionary<ulong, CallResult<T>> waiting = new Dictionary<ulong, CallResult<T>>();
		readonly Action<T, bool> m_Func;
		ulong m_hAPICall;

		CallResult(Action<T, bool> func) { m_Func = func; }

		public static CallResult<T> Create(Action<T, bool> func) { return new CallResult<T>(func); }

		public void Set(SteamAPICall_t hAPICall)
		{
			if (m_hAPICall != 0)
				waiting.Remove(m_hAPICall);
			m_hAPICall = hAPICall.m_SteamAPICall;
			if (m_hAPICall != 0)
				waiting[m_hAPICall] = this;
		}

		internal static SteamAPICall_t Post(T data)
		{
			ulong call = SteamAPI.NextCall();
			SteamAPI.Enqueue(() => {
				CallResult<T> cr;
				if (waiting.Remove(call, out cr)) {
					cr.m_hAPICall = 0;
					// The I/O failure flag is always false here, where Steamworks.NET passes true
					// for a call that failed.
					cr.m_Func(data, false);
				}
			});
			return new SteamAPICall_t(call);
		}
	}
}
