namespace Cymetec
{
	using System.Collections.Generic;
	
	/// <summary>
	/// Loads each player's avatar image and hands it to the game through Bridge.UpdateAvatar.
	/// Bridge.Update drives it once a frame.
	/// </summary>
	public class AvatarManager
	{
		private static AvatarManager _sharedManager = null;
		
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
		
		public void Update()
		{
			// TODO(skeleton)
		}
		
		public void UpdateAvatars(List<Player> players)
		{
			// TODO(skeleton)
		}
		
		public AvatarEntry GetAvatarForPlayerIndex(int playerIndex)
		{
			return null; // TODO(skeleton)
		}
	}
}
