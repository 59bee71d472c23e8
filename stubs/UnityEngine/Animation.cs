// Stand-in for the engine's legacy Animation, written from its callers: remembers what it is told to play; animates nothing.
using System;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		private string m_Playing;

		public bool isPlaying
		{
			get
			{
				return false;
			}
		}

		public bool Play()
		{
			return clip != null;
		}

		/// <summary>
		/// Unity plays the clip of that name and returns true if it exists; here the name is only
		/// recorded and false comes back.
		/// </summary>
		public bool Play(string animation)
		{
			m_Playing = animation;
			return false;
		}

		public bool Play(PlayMode mode)
		{
			return Play();
		}

		public bool Play(string animation, PlayMode mode)
		{
			return Play(animation);
		}

		public void CrossFade(string animation)
		{
			m_Playing = animation;
		}

		public void CrossFade(string animation, float fadeLength)
		{
			m_Playing = animation;
		}

		public void Stop()
		{
			m_Playing = null;
		}

		public void Stop(string name)
		{
			if (m_Playing == name)
			{
				m_Playing = null;
			}
		}

		public bool IsPlaying(string name)
		{
			return false;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
		}

		public void Sample()
		{
		}
	}
}
