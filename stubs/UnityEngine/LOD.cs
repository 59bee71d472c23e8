// Stand-in for the engine's LOD, written from its callers: a level of detail of a LODGroup.
using System;

namespace UnityEngine
{
	public struct LOD
	{
		public LOD(float screenRelativeTransitionHeight, Renderer[] renderers)
		{
			this.screenRelativeTransitionHeight = screenRelativeTransitionHeight;
			this.renderers = renderers;
			fadeTransitionWidth = 0f;
		}

		public float screenRelativeTransitionHeight { get; set; }
		public float fadeTransitionWidth { get; set; }
		public Renderer[] renderers { get; set; }
	}
}
