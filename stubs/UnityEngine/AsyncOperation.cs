// Stand-in for the engine's AsyncOperation, written from its callers: the stand-in finishes its work at once.
using System;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		private Action<AsyncOperation> m_Completed;

		public bool isDone
		{
			get { return true; }
		}

		public float progress
		{
			get { return 1f; }
		}

		public int priority { get; set; }

		public bool allowSceneActivation { get; set; } = true;

		public event Action<AsyncOperation> completed
		{
			add
			{
				m_Completed += value;
				value(this);
			}
			remove { m_Completed -= value; }
		}
	}
}
