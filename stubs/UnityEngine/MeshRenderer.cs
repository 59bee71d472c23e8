// Stand-in for the engine's MeshRenderer, written from its callers: draws nothing.
using System;

namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
