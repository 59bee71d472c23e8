// Replacement for the framework's ScriptableObjectLoader, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Ui.Consoles.Styles;

namespace SeltaVel.Ui.Resources
{
	/// <summary>A style asset loaded by its resource path once; an asset that sets itself up is set up when it is loaded.</summary>
	public class ScriptableObjectLoader<T> : Loader<T> where T : ScriptableObject
	{
		public string Path { get; }

		public ScriptableObjectLoader(string path)
			: base(() => Load(path))
		{
			Path = path;
		}

		private static T Load(string path)
		{
			T loaded = UnityEngine.Resources.Load<T>(path);
			IScriptableObject setUp = loaded as IScriptableObject;
			if (setUp != null)
			{
				setUp.OnLoaded();
			}
			return loaded;
		}
	}
}
