// Replacement for the framework's Loader (loads a resource once, when it is first asked for), written from its callers.
using System;

namespace SeltaVel.Core.ResourceAccess
{
	public class Loader<T> where T : class
	{
		readonly Func<T> _load;
		T _loaded;
		bool _done;

		public Loader(Func<T> load)
		{
			_load = load;
		}

		public T Get()
		{
			if (!_done)
			{
				_loaded = _load();
				_done = true;
			}
			return _loaded;
		}
	}
}
