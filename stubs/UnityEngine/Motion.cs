// Stand-in for the engine's Motion, written from its callers.
using System;

namespace UnityEngine
{
	public class Motion : Object
	{
	}
}
