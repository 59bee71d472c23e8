// Replacement for the framework's ExploderCallback, written from its callers: it keeps the blast it is given and, run on
// the main thread, shows nothing.
using SeltaVel.Core.Threading.Callbacks;
using UnityEngine;

namespace SeltaVel.Effects.Explosions
{
	/// <summary>
	/// Shows a blast's effect on the main thread. Effects are not drawn here.
	/// </summary>
	public class ExploderCallback : ICallback
	{
		public ExploderCallback(float radius, Vector3 position)
		{
			Radius = radius;
			Position = position;
		}

		public float Radius { get; private set; }

		public Vector3 Position { get; private set; }

		public void Do()
		{
		}
	}
}
