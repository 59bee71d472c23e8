// Stand-in for the engine's UnityEvent, written from its callers: calls what registered, in order.
using System;

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		private UnityAction m_Calls;

		public void AddListener(UnityAction call)
		{
			m_Calls += call;
		}

		public void RemoveListener(UnityAction call)
		{
			m_Calls -= call;
		}

		public void RemoveAllListeners()
		{
			m_Calls = null;
		}

		public void Invoke()
		{
			if (m_Calls != null)
			{
				m_Calls();
			}
		}
	}
}
