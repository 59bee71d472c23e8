// Stand-in for the engine's AnimatorStateInfo, written from its callers.
using System;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		private readonly int m_Hash;
		internal AnimatorStateInfo(int hash) { m_Hash = hash; }
		public int fullPathHash { get { return m_Hash; } }
		public int nameHash { get { return m_Hash; } }
		public int shortNameHash { get { return m_Hash; } }
		/// <summary>
		/// Always 0; Unity reports progress through the state.
		/// </summary>
		public float normalizedTime { get { return 0f; } }
		public float length { get { return 0f; } }
		public bool loop { get { return false; } }
		public bool IsName(string name) { return Animator.StringToHash(name) == m_Hash; }
	}
}
