// Stand-in for the engine's Flare, written from its callers: a lens flare asset.
using System;

namespace UnityEngine
{
	public class Flare : Object
	{
	}
}
