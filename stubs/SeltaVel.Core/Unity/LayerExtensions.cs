// Replacement for the framework's layer helpers on game objects, written from their callers.
using UnityEngine;

namespace SeltaVel.Core.Unity
{
	public static class LayerExtensions
	{
		public static void SetLayer(this GameObject gameObject, Layers layer)
		{
			gameObject.layer = (int)layer;
		}

		public static void SetLayer(this GameObject gameObject, int layer)
		{
			gameObject.layer = layer;
		}

		/// <summary>Puts the object and everything under it on the layer.</summary>
		public static void SetLayerRecursive(this GameObject gameObject, Layers layer)
		{
			gameObject.layer = (int)layer;
			Transform t = gameObject.transform;
			for (int i = 0; i < t.childCount; i++)
			{
				t.GetChild(i).gameObject.SetLayerRecursive(layer);
			}
		}

		public static bool IsLayer(this GameObject gameObject, Layers layer)
		{
			return gameObject.layer == (int)layer;
		}
	}
}
