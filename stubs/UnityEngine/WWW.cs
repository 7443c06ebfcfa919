// Stand-in for the Unity engine's WWW: a file:// address is read from disk; any other address
// fails with an error, as there is no network here.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class WWW
	{
		private readonly byte[] data;

		public WWW(string url)
		{
			this.url = url;
			if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string path = Uri.UnescapeDataString(url.Substring("file://".Length));
				try
				{
					data = File.ReadAllBytes(path);
				}
				catch (Exception e)
				{
					error = e.Message;
				}
			}
			else
			{
				error = "Couldn't resolve host name";
			}
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		public string url { get; private set; }
		public string error { get; private set; }

		public bool isDone
		{
			get { return true; }
		}

		public float progress
		{
			get { return 1f; }
		}

		public byte[] bytes
		{
			get { return data ?? new byte[0]; }
		}

		public string text
		{
			get { return data == null ? string.Empty : System.Text.Encoding.UTF8.GetString(data); }
		}

		public Texture2D texture
		{
			get
			{
				Texture2D texture = new Texture2D(2, 2);
				texture.LoadImage(data);
				return texture;
			}
		}
	}
}
