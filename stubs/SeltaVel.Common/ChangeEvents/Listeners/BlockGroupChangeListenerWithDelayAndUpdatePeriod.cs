// Replacement for the framework's BlockGroupChangeListenerWithDelayAndUpdatePeriod, written from its callers.
using System;
using SeltaVel.Common.ChangeEvents;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Common.ChangeEvents.Listeners
{
	/// <summary>
	/// Listens for changes to one group of blocks (-1 for every group) and calls its function once
	/// the delay after a change has passed, and no more often than once an update period, counted on the game
	/// timer's clock (TimeCache), which a new instance does not set back as it does the game time.
	/// </summary>
	public class BlockGroupChangeListenerWithDelayAndUpdatePeriod : IChangeListener
	{
		private readonly Func<ChangeType, ChangeEffect> _callback;
		private readonly float _delay;
		private readonly float _updatePeriod;
		private bool _pending;
		private ChangeType _pendingType;
		private float _changeTime = float.NegativeInfinity;
		private float _lastCallTime = float.NegativeInfinity;

		public BlockGroupChangeListenerWithDelayAndUpdatePeriod(object owner, Func<ChangeType, ChangeEffect> callback, int blockGroup, float delay, float updatePeriod)
		{
			Owner = owner;
			_callback = callback;
			BlockGroup = blockGroup;
			_delay = delay;
			_updatePeriod = updatePeriod;
		}

		public object Owner { get; private set; }

		public int BlockGroup { get; private set; }

		public void ChangeMade(ChangeType type)
		{
			if (!_pending)
			{
				_changeTime = SeltaVel.Core.Timing.GameTimer.Instance.TimeCache;
			}
			_pending = true;
			_pendingType = type;
		}

		public void RunIfDue(float time)
		{
			if (!_pending || time - _changeTime < _delay || time - _lastCallTime < _updatePeriod)
			{
				return;
			}
			_pending = false;
			_lastCallTime = time;
			_callback(_pendingType);
		}
	}
}
