// Stand-in for the engine's Scene, written from its callers: a scene by name (scenes are not written).
using System;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal Scene(string name, int buildIndex)
		{
			this.name = name;
			this.buildIndex = buildIndex;
		}

		public string name { get; private set; }
		public int buildIndex { get; private set; }

		public string path
		{
			get
			{
				return name;
			}
		}

		public bool isLoaded
		{
			get
			{
				return true;
			}
		}

		public bool IsValid()
		{
			return name != null;
		}

		public override string ToString()
		{
			return name;
		}
	}
}
