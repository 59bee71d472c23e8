// Replacement for the framework's LoaderSimple (loads a resource by its path once, when it is first asked for), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess
{
	public class LoaderSimple<T> : Loader<T> where T : Object
	{
		public string Path { get; }

		public LoaderSimple(string path)
			: base(() => Resources.Load<T>(path))
		{
			Path = path;
		}
	}
}
