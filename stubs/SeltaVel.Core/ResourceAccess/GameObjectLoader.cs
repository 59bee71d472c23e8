// Replacement for the framework's GameObjectLoader (a prefab loaded by its resource path once), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess
{
	public class GameObjectLoader : LoaderSimple<GameObject>
	{
		public GameObjectLoader(string path)
			: base(path)
		{
		}

		public string GetName()
		{
			return Path;
		}

		public GameObject InstantiateACopy(Vector3 position, Quaternion rotation)
		{
			return Object.Instantiate(Get(), position, rotation);
		}
	}
}
