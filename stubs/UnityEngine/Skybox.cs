// Stand-in for the engine's Skybox, written from its callers.
using System;

namespace UnityEngine
{
	public class Skybox : Behaviour
	{
		public Material material { get; set; }
	}
}
