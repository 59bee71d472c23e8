// Replacement for the framework's Bugs (the list of known bugs in the developer feed), written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Core.DeveloperFeed
{
	public class Bugs
	{
		public List<Bug> BugList = new List<Bug>();
	}
}
