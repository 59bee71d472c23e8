// Stand-in for the engine's Behaviour, written from its callers: a component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		private bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
				{
					return;
				}
				m_Enabled = value;
				EngineOnEnabledChanged(value);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; }
		}

		internal void EngineCopyEnabledFrom(Behaviour other)
		{
			m_Enabled = other.m_Enabled;
		}

		internal virtual void EngineOnEnabledChanged(bool value)
		{
		}
	}
}
