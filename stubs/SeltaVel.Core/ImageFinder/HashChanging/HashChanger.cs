// Replacement for the framework's HashChanger (the hash alterations of an asset finder), written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Core.ImageFinder.HashChanging
{
	public class HashChanger
	{
		readonly Dictionary<string, HashChangerBase> _alterations = new Dictionary<string, HashChangerBase>();
		readonly object _sync = new object();

		public void AddHashAlteration(string hash, HashChangerBase change)
		{
			lock (_sync)
			{
				_alterations[hash] = change;
			}
		}

		/// <summary>The hash to look up: the replacement when the hash has an alteration whose check fails, else the hash itself.</summary>
		public string Alter(string hash)
		{
			HashChangerBase change;
			lock (_sync)
			{
				if (hash == null || !_alterations.TryGetValue(hash, out change))
				{
					return hash;
				}
			}
			return change.Check() ? hash : change.ReplacementHash;
		}
	}
}
