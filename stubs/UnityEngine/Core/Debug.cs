// Stand-in for the Unity engine: Debug (console output, captured through Engine.Logged).
using System;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static partial class Debug
	{
		public static bool isDebugBuild => false;
		public static void Log(object message) => Write(message, LogType.Log);
		public static void Log(object message, Object context) => Write(message, LogType.Log);
		public static void LogWarning(object message) => Write(message, LogType.Warning);
		public static void LogWarning(object message, Object context) => Write(message, LogType.Warning);
		public static void LogError(object message) => Write(message, LogType.Error);
		public static void LogError(object message, Object context) => Write(message, LogType.Error);
		public static void LogFormat(string format, params object[] args) => Write(string.Format(format, args), LogType.Log);
		public static void LogWarningFormat(string format, params object[] args) => Write(string.Format(format, args), LogType.Warning);
		public static void LogErrorFormat(string format, params object[] args) => Write(string.Format(format, args), LogType.Error);
		public static void LogException(Exception exception) => Write(exception, LogType.Exception);
		public static void LogException(Exception exception, Object context) => Write(exception, LogType.Exception);
		/// <summary>
		/// DrawLine and DrawRay do nothing here; Unity draws them in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		/// <summary>
		/// Unity pauses the editor here; this only logs a warning.
		/// </summary>
		public static void Break() => Write("Debug.Break", LogType.Warning);

		static void Write(object message, LogType type)
		{
			string text = message?.ToString() ?? "Null";
			if (Engine.LogToConsole)
			{
				if (type == LogType.Log) Console.WriteLine(text);
				else Console.Error.WriteLine($"{type}: {text}");
			}
			Engine.RaiseLogged(text, type);
		}
	}
}
