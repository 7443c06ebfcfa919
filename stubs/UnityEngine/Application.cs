// Stand-in for the Unity engine's Application: editor flag and platform (settable), the loaded
// level, LoadLevel (at the end of the frame; it builds no scene content) and the log callbacks.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public sealed class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		private static readonly List<LogCallback> logCallbacks = new List<LogCallback>();
		private static readonly List<string> levels = new List<string>();
		private static string levelName = string.Empty;

		/// <summary>True by default, as when the game runs in the editor; settable by the caller.</summary>
		public static bool isEditor = true;

		/// <summary>The editor's platform by default; settable by the caller.</summary>
		public static RuntimePlatform platform = RuntimePlatform.OSXEditor;

		/// <summary>Whether log messages are written to the console.</summary>
		public static bool logToConsole = true;

		public static bool isPlaying
		{
			get { return true; }
		}

		public static string streamingAssetsPath
		{
			get { return System.IO.Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
		}

		public static int loadedLevel
		{
			get { return levels.IndexOf(levelName); }
		}

		public static string loadedLevelName
		{
			get { return levelName; }
		}

		public static void LoadLevel(string name)
		{
			Engine.LoadLevel(name);
		}

		internal static void SetLoadedLevel(string name)
		{
			if (!levels.Contains(name))
			{
				levels.Add(name);
			}
			levelName = name;
		}

		public static void RegisterLogCallback(LogCallback handler)
		{
			lock (logCallbacks)
			{
				logCallbacks.Clear();
				if (handler != null)
				{
					logCallbacks.Add(handler);
				}
			}
		}

		internal static void Write(string condition, string stackTrace, LogType type)
		{
			if (logToConsole)
			{
				Console.WriteLine((type == LogType.Log ? string.Empty : type + ": ") + condition);
			}
			LogCallback[] handlers;
			lock (logCallbacks)
			{
				handlers = logCallbacks.ToArray();
			}
			foreach (LogCallback handler in handlers)
			{
				handler(condition, stackTrace, type);
			}
		}
	}

	public sealed class Screen
	{
		public static int width = 960;
		public static int height = 640;
	}

	public sealed class Caching
	{
		public static bool ready
		{
			get { return true; }
		}
	}

	public sealed class Resources
	{
		/// <summary>Nothing ships as a resource: finds nothing.</summary>
		public static Object Load(string path)
		{
			return null;
		}
	}

	public sealed class StaticBatchingUtility
	{
		public static void Combine(GameObject staticBatchRoot)
		{
		}
	}

	public class UnityException : Exception
	{
		public UnityException()
		{
		}

		public UnityException(string message) : base(message)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public class TrackedReference
	{
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new()
		{
			return new T();
		}
	}
}
