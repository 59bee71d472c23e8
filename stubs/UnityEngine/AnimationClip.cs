// Stand-in for the engine's AnimationClip, written from its callers: a clip with no keys.
using System;

namespace UnityEngine
{
	public class AnimationClip : Motion
	{
		public float length { get; set; }
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; }
	}
}
