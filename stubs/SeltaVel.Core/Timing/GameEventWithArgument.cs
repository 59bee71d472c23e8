// Replacement for the framework's game event that passes a value (a time step, settings...) to its handlers, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Timing
{
	public class GameEventWithArgument<T>
	{
		readonly List<Action<T>> _handlers = new List<Action<T>>();
		readonly object _sync = new object();

		/// <summary>Registers a handler. With allowDuplicates false a handler already registered is not added again.</summary>
		public void RegWithEvent(Action<T> handler, bool allowDuplicates = true)
		{
			lock (_sync)
			{
				if (!allowDuplicates && _handlers.Contains(handler))
				{
					return;
				}
				_handlers.Add(handler);
			}
		}

		public void RegWithEvent<TArgument>(Action<TArgument> handler, bool allowDuplicates = true) where TArgument : T
		{
			RegWithEvent(value => handler((TArgument)value), allowDuplicates);
		}

		public void UnregWithEvent(Action<T> handler)
		{
			lock (_sync)
			{
				_handlers.Remove(handler);
			}
		}

		public void Trigger(T value)
		{
			Action<T>[] handlers;
			lock (_sync)
			{
				handlers = _handlers.ToArray();
			}
			foreach (Action<T> handler in handlers)
			{
				handler(value);
			}
		}
	}
}
