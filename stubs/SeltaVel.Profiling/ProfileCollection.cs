// Replacement for the framework's profile collection, written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Profiling
{
	/// <summary>
	/// Keeps registered profiles by group name. Main is the collection the profiler modules join.
	/// </summary>
	public class ProfileCollection : IProfileCollection
	{
		public static readonly ProfileCollection Main = new ProfileCollection();

		private readonly Dictionary<string, List<IProfile>> _groups = new Dictionary<string, List<IProfile>>();

		public void Add(string group, IProfile profile)
		{
			lock (_groups)
			{
				string key = group ?? "";
				List<IProfile> profiles;
				if (!_groups.TryGetValue(key, out profiles))
				{
					profiles = new List<IProfile>();
					_groups.Add(key, profiles);
				}
				profiles.Add(profile);
			}
		}

		public IList<IProfile> GetGroup(string group)
		{
			lock (_groups)
			{
				List<IProfile> profiles;
				if (_groups.TryGetValue(group ?? "", out profiles))
				{
					return profiles.ToArray();
				}
				return new IProfile[0];
			}
		}
	}
}
