// Stand-in for the engine's VideoClip, written from its callers.
using System;
using UnityEngine;

namespace UnityEngine.Video
{
	public class VideoClip : Object
	{
		public ulong frameCount { get { return 0; } }
		public double frameRate { get { return 0d; } }
		public double length { get { return 0d; } }
	}
}
