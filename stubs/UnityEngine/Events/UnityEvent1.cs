// Stand-in for the engine's UnityEvent<T0>, written from its callers: calls what registered, in order.
namespace UnityEngine.Events
{
	public class UnityEvent<T0>
	{
		private UnityAction<T0> m_Calls;

		public void AddListener(UnityAction<T0> call)
		{
			m_Calls += call;
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			m_Calls -= call;
		}

		public void RemoveAllListeners()
		{
			m_Calls = null;
		}

		public void Invoke(T0 arg0)
		{
			if (m_Calls != null)
			{
				m_Calls(arg0);
			}
		}
	}
}
