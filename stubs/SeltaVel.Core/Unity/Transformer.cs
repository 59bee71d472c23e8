// Replacement for the framework's Transformer (one shared scratch transform for matrix sums), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Unity
{
	/// <summary>
	/// A single transform, kept for the life of the program, that callers place and turn to read
	/// its matrices. Callers must not use it from two threads at once.
	/// </summary>
	public static class Transformer
	{
		static Transform _instance;

		public static Transform Instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject gameObject = new GameObject("Transformer");
					Object.DontDestroyOnLoad(gameObject);
					_instance = gameObject.transform;
				}
				return _instance;
			}
		}
	}
}
