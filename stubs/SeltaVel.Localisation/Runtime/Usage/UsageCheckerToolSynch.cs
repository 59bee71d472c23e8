// Replacement for the framework's UsageCheckerToolSynch, written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Localisation.Runtime.Usage
{
	/// <summary>
	/// Once registered, keeps the set of localisation keys looked up ("file/key"), for a translator
	/// tool to read.
	/// </summary>
	public class UsageCheckerToolSynch
	{
		private readonly HashSet<string> _used = new HashSet<string>();

		public void Register()
		{
			Loc.KeyUsed += Record;
		}

		public bool WasUsed(string fileName, string key)
		{
			lock (_used)
			{
				return _used.Contains(fileName + "/" + key);
			}
		}

		private void Record(string fileName, string key, string english)
		{
			lock (_used)
			{
				_used.Add(fileName + "/" + key);
			}
		}
	}
}
