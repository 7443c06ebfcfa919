// Stand-in for the Unity engine's immediate-mode GUI: it draws nothing, but keeps what the last
// OnGUI pass showed, and lets the caller press a button by its label or type into a text area,
// as a player would.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GUIStyleState
	{
		public Texture2D background { get; set; }
		public Color textColor { get; set; }
	}

	public sealed class GUIStyle
	{
		private readonly GUIStyleState normalState = new GUIStyleState();

		public GUIStyleState normal
		{
			get { return normalState; }
		}
	}

	public sealed class GUISkin : ScriptableObject
	{
		private readonly GUIStyle boxStyle = new GUIStyle();
		private readonly GUIStyle buttonStyle = new GUIStyle();
		private readonly GUIStyle labelStyle = new GUIStyle();
		private readonly GUIStyle textAreaStyle = new GUIStyle();

		public GUIStyle box { get { return boxStyle; } }
		public GUIStyle button { get { return buttonStyle; } }
		public GUIStyle label { get { return labelStyle; } }
		public GUIStyle textArea { get { return textAreaStyle; } }
	}

	public sealed class GUI
	{
		private static readonly GUISkin defaultSkin = new GUISkin();
		private static readonly List<string> presses = new List<string>();
		private static string typed;
		private static List<string> shownThisPass = new List<string>();
		private static List<Texture> texturesThisPass = new List<Texture>();

		/// <summary>Not Unity API: the texts the last OnGUI pass showed (labels, boxes, buttons, text areas).</summary>
		public static List<string> shown = new List<string>();

		/// <summary>Not Unity API: the textures the last OnGUI pass showed.</summary>
		public static List<Texture> shownTextures = new List<Texture>();

		public static GUISkin skin
		{
			get { return defaultSkin; }
			set { }
		}

		/// <summary>Not Unity API: the button with this label reports a press in the next OnGUI pass (if that pass draws it).</summary>
		public static void Press(string label)
		{
			presses.Add(label);
		}

		/// <summary>Not Unity API: the next text area drawn takes this text, as if typed or pasted.</summary>
		public static void Type(string text)
		{
			typed = text;
		}

		public static void Label(Rect position, string text)
		{
			shownThisPass.Add(text);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			shownThisPass.Add(text);
		}

		public static void Box(Rect position, Texture image)
		{
			texturesThisPass.Add(image);
		}

		public static void Box(Rect position, string text)
		{
			shownThisPass.Add(text);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			shownThisPass.Add(text);
		}

		public static bool Button(Rect position, string text)
		{
			return Button(position, text, null);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			shownThisPass.Add(text);
			return presses.Remove(text);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			texturesThisPass.Add(image);
		}

		public static string TextArea(Rect position, string text, GUIStyle style)
		{
			if (typed != null)
			{
				text = typed;
				typed = null;
			}
			shownThisPass.Add(text);
			return text;
		}

		internal static void BeginPass()
		{
			shownThisPass = new List<string>();
			texturesThisPass = new List<Texture>();
		}

		internal static void EndPass()
		{
			shown = shownThisPass;
			shownTextures = texturesThisPass;
			presses.Clear();
		}

		internal static void Clear()
		{
			presses.Clear();
			typed = null;
			shown = new List<string>();
			shownTextures = new List<Texture>();
		}
	}
}
