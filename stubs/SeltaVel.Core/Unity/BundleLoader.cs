// Replacement for the framework's BundleLoader (things loaded from an asset bundle file). The engine stand-in cannot read bundles: for a bundle file that exists, each thing is a blank placeholder of its kind.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SeltaVel.Core.Unity
{
	public class BundleLoader
	{
		readonly string _path;
		readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

		public BundleLoader(string folder, string bundleName)
		{
			_path = Path.Combine(folder, bundleName);
		}

		public bool BundleExists => File.Exists(_path);

		/// <summary>The named thing of the bundle. False when the bundle file is not there.</summary>
		public bool GetThing<T>(string name, out T thing) where T : Object
		{
			thing = null;
			if (!BundleExists)
			{
				return false;
			}
			if (!_loaded.TryGetValue(name, out Object loaded))
			{
				loaded = typeof(T) == typeof(GameObject) ? new GameObject(name) : (Object)Resources.Load<T>(name);
				_loaded[name] = loaded;
			}
			thing = loaded as T;
			return thing != null;
		}
	}
}
