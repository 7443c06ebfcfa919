namespace Cymetec
{
	using UnityEngine;
	
	/// <summary>
	/// One player's avatar: the image file and the texture loaded from it. Tex stays null while
	/// the file loads, and when it cannot be had.
	/// </summary>
	public class AvatarEntry
	{
		public Texture2D Tex;
		public string File;
	}
}
