// Stand-in for the engine's RuntimeAnimatorController, written from its callers.
using System;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get { return new AnimationClip[0]; } }
	}
}
