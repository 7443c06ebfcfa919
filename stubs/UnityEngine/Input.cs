// Stand-in for the Unity engine's Input: touches, mouse, axes, keys and the gyro are what the
// caller (the start or a test, as a player would) feeds in; they hold until fed again.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public sealed class Gyroscope
	{
		public bool enabled { get; set; }
		public Vector3 gravity { get; set; }
		public Quaternion attitude { get; set; }
		internal Gyroscope()
		{
			gravity = new Vector3(0f, 0f, -1f);
			attitude = Quaternion.identity;
		}
	}

	public sealed class Input
	{
		private static Touch[] touchList = new Touch[0];
		private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		private static HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();
		private static HashSet<KeyCode> heldThisFrame = new HashSet<KeyCode>();
		private static Vector3 mouse;
		private static Gyroscope gyroscope = new Gyroscope();

		public static Touch[] touches
		{
			get { return (Touch[])touchList.Clone(); }
		}

		public static int touchCount
		{
			get { return touchList.Length; }
		}

		public static Vector3 mousePosition
		{
			get { return mouse; }
		}

		public static Gyroscope gyro
		{
			get { return gyroscope; }
		}

		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static float GetAxisRaw(string axisName)
		{
			return GetAxis(axisName);
		}

		public static bool GetKey(KeyCode key)
		{
			return heldThisFrame.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return heldThisFrame.Contains(key) && !heldLastFrame.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return !heldThisFrame.Contains(key) && heldLastFrame.Contains(key);
		}

		/// <summary>Not Unity API: the touches the device reports from the next frame on.</summary>
		public static void SetTouches(params Touch[] current)
		{
			touchList = current ?? new Touch[0];
		}

		/// <summary>Not Unity API: an axis's value from the next frame on.</summary>
		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		/// <summary>Not Unity API: the mouse position from the next frame on.</summary>
		public static void SetMousePosition(Vector3 position)
		{
			mouse = position;
		}

		/// <summary>Not Unity API: presses or releases a key (or mouse button) from the next frame on.</summary>
		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
			{
				held.Add(key);
			}
			else
			{
				held.Remove(key);
			}
		}

		internal static void BeginFrame()
		{
			heldLastFrame = heldThisFrame;
			heldThisFrame = new HashSet<KeyCode>(held);
		}

		internal static void Clear()
		{
			touchList = new Touch[0];
			axes.Clear();
			held.Clear();
			heldLastFrame = new HashSet<KeyCode>();
			heldThisFrame = new HashSet<KeyCode>();
			mouse = Vector3.zero;
			gyroscope = new Gyroscope();
		}
	}
}
