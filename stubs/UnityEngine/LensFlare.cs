// Stand-in for the engine's LensFlare, written from its callers: holds its settings, draws nothing.
using System;

namespace UnityEngine
{
	public class LensFlare : Behaviour
	{
		public Flare flare { get; set; }
		public float brightness { get; set; } = 1f;
		public float fadeSpeed { get; set; } = 1f;
		public Color color { get; set; } = Color.white;
	}
}
