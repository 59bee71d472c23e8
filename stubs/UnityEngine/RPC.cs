// Stand-in for the engine's RPC attribute, written from its callers: marks a method that a NetworkView may call.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public sealed class RPC : Attribute
	{
	}
}
