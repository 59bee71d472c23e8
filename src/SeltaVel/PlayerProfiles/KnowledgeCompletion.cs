using System;

namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Records that the player completed a knowledge guide segment, and at which version of it.
	/// </summary>
	public class KnowledgeCompletion
	{
		public Guid Guid;

		public int VersionCompleted;
	}
}
