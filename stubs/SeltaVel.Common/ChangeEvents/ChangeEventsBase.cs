// Replacement for the framework's ChangeEventsBase, written from its callers.
using System.Collections.Generic;
using SeltaVel.Common.Modules;
using SeltaVel.Core.ChangeControl;
using SeltaVel.Core.Timing;

namespace SeltaVel.Common.ChangeEvents
{
	/// <summary>
	/// The change events of a construct: a change made to a group of blocks is told to the
	/// listeners of that group and of every group, and passed up to the construct's parent.
	/// </summary>
	public abstract class ChangeEventsBase<TConstruct, TBlock, TBlockPart> : AbstractAllConstructModule<TConstruct, TBlock, TBlockPart>, IChangeEvents
	{
		private readonly List<IChangeListener> _listeners = new List<IChangeListener>();

		protected ChangeEventsBase(TConstruct construct) : base(construct)
		{
			GameEvents.UpdateEvent.RegWithEvent(RunDueListeners);
		}

		/// <summary>
		/// Each frame, calls the listeners whose delay after a change has passed.
		/// </summary>
		private void RunDueListeners(ITimeStep dt)
		{
			float now = GameTimer.Instance.TimeCache;
			foreach (IChangeListener listener in _listeners.ToArray())
			{
				listener.RunIfDue(now);
			}
		}

		/// <summary>
		/// Passes a change on to the construct this one is part of.
		/// </summary>
		protected abstract void FlowUp(ChangeType type, int blockGroup);

		public void AddListener(IChangeListener listener, bool callNow = true)
		{
			if (listener == null || _listeners.Contains(listener))
			{
				return;
			}
			_listeners.Add(listener);
			if (callNow)
			{
				listener.ChangeMade(default(ChangeType));
				listener.RunIfDue(GameTimer.Instance.TimeCache);
			}
		}

		public void RemoveListener(object owner, int blockGroup = -1)
		{
			_listeners.RemoveAll(l => ReferenceEquals(l.Owner, owner) && (blockGroup == -1 || l.BlockGroup == blockGroup));
		}

		public void ChangeMade(ChangeType type, int blockGroup)
		{
			float now = GameTimer.Instance.TimeCache;
			foreach (IChangeListener listener in _listeners.ToArray())
			{
				if (listener.BlockGroup == -1 || listener.BlockGroup == blockGroup)
				{
					listener.ChangeMade(type);
				}
				listener.RunIfDue(now);
			}
			FlowUp(type, blockGroup);
		}

		public void ChangeMadeToAll(ChangeType type)
		{
			float now = GameTimer.Instance.TimeCache;
			foreach (IChangeListener listener in _listeners.ToArray())
			{
				listener.ChangeMade(type);
				listener.RunIfDue(now);
			}
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			if (phase == CleanUpPhase.FinalCleanUp)
			{
				GameEvents.UpdateEvent.UnregWithEvent(RunDueListeners);
				_listeners.Clear();
			}
		}
	}
}
