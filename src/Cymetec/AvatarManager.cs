namespace Cymetec
{
	using System.Collections.Generic;
	using UnityEngine;
	
	/// <summary>
	/// Loads each player's avatar image and hands it to the game through Bridge.UpdateAvatar.
	/// Bridge.Update drives it once a frame.
	/// </summary>
	public class AvatarManager
	{
		private static AvatarManager _sharedManager = null;
		
		// One entry per player index, with the load still running for it (null once finished).
		private List<AvatarEntry> _avatars = new List<AvatarEntry>();
		private List<WWW> _loads = new List<WWW>();
		
		/// <summary>
		/// Created lazily, like AchievementsManager.SharedManager.
		/// </summary>
		public static AvatarManager SharedManager()
		{
			if (_sharedManager == null)
			{
				_sharedManager = new AvatarManager();
			}
			
			return _sharedManager;
		}
		
		/// <summary>
		/// Finishes the loads that are done. An image that loads goes to the game; a file that
		/// cannot be had, or is no image, leaves the entry's Tex null.
		/// </summary>
		public void Update()
		{
			for (int i = 0; i < _loads.Count; i++)
			{
				WWW load = _loads[i];
				
				if (load == null || !load.isDone)
					continue;
				
				// Cleared first, so a load is finished only once.
				_loads[i] = null;
				
				Texture2D tex = new Texture2D(2, 2);
				
				if (!string.IsNullOrEmpty(load.error) || !tex.LoadImage(load.bytes))
				{
					Bridge.Util.Log("AvatarManager: no avatar in " + _avatars[i].File + " " + load.error);
					continue;
				}
				
				_avatars[i].Tex = tex;
				Bridge.UpdateAvatar(_avatars[i], i);
			}
		}
		
		/// <summary>
		/// Replaces the avatars with one entry per player, in the config's order, and starts
		/// loading each player's image file.
		/// </summary>
		public void UpdateAvatars(List<Player> players)
		{
			_avatars.Clear();
			_loads.Clear();
			
			foreach (Player player in players)
			{
				AvatarEntry entry = new AvatarEntry();
				entry.File = player.ImageUrl;
				
				_avatars.Add(entry);
				_loads.Add(new WWW("file://" + player.ImageUrl));
			}
		}
		
		/// <summary>
		/// Null before any players have been given, or for an index beyond them.
		/// </summary>
		public AvatarEntry GetAvatarForPlayerIndex(int playerIndex)
		{
			if (playerIndex < 0 || playerIndex >= _avatars.Count)
				return null;
			
			return _avatars[playerIndex];
		}
	}
}
