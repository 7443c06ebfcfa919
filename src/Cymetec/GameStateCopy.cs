namespace Cymetec
{
	using System.Collections.Generic;
	
	/// <summary>
	/// Its public fields are copied over the fields of the same name and type in
	/// PersistedGameState (LocalPlay.ProgressGame): the course the turn was played on.
	/// </summary>
	public class GameStateCopy
	{
		public int CourseID;
		public List<string> CourseHoles = new List<string>();
		public int GameCreatingAppVersion;
	}
}
