// Stand-in for the engine's AudioListener, written from its callers: hears nothing.
using System;

namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
