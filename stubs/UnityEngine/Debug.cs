// Stand-in for the Unity engine's Debug and the log callback of Application: messages go to the
// console and to the registered callbacks with their LogType.
using System;

namespace UnityEngine
{
	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public sealed class Debug
	{
		public static void Log(object message)
		{
			Application.Write(Convert.ToString(message), string.Empty, LogType.Log);
		}

		public static void LogWarning(object message)
		{
			Application.Write(Convert.ToString(message), string.Empty, LogType.Warning);
		}

		public static void LogError(object message)
		{
			Application.Write(Convert.ToString(message), Environment.StackTrace, LogType.Error);
		}

		public static void LogException(Exception exception)
		{
			Application.Write(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty, LogType.Exception);
		}

		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}
}
