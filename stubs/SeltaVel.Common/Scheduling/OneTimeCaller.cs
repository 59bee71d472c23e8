// Replacement for the framework's OneTimeCaller, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.Scheduling
{
	/// <summary>
	/// Calls each function once, after the delay it was given has passed.
	/// </summary>
	public class OneTimeCaller
	{
		private class Pending
		{
			public float TimeLeft;
			public Action Action;
		}

		private readonly List<Pending> _pending = new List<Pending>();

		public int Count
		{
			get
			{
				return _pending.Count;
			}
		}

		public void AddFromDelay(float delay, Action action)
		{
			if (action != null)
			{
				_pending.Add(new Pending { TimeLeft = delay, Action = action });
			}
		}

		/// <summary>
		/// Lets time pass and calls, in the order they were added, the functions whose delay has run out.
		/// </summary>
		public void Advance(float deltaTime)
		{
			List<Action> due = null;
			for (int i = 0; i < _pending.Count; i++)
			{
				_pending[i].TimeLeft -= deltaTime;
				if (_pending[i].TimeLeft <= 0f)
				{
					(due ?? (due = new List<Action>())).Add(_pending[i].Action);
					_pending.RemoveAt(i);
					i--;
				}
			}
			if (due != null)
			{
				foreach (Action action in due)
				{
					action();
				}
			}
		}

		public void Clear()
		{
			_pending.Clear();
		}
	}
}
