// Stand-in for the engine's WaitForSecondsRealtime, written from its callers: a coroutine waits this much real time.
namespace UnityEngine
{
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private float m_WaitUntil = -1f;

		public WaitForSecondsRealtime(float time)
		{
			waitTime = time;
		}

		public float waitTime { get; set; }

		public override bool keepWaiting
		{
			get
			{
				if (m_WaitUntil < 0f)
				{
					m_WaitUntil = Time.realtimeSinceStartup + waitTime;
				}
				bool wait = Time.realtimeSinceStartup < m_WaitUntil;
				if (!wait)
				{
					m_WaitUntil = -1f;
				}
				return wait;
			}
		}
	}
}
