// Replacement for the framework's game event that passes a value (a time step, settings...) to its handlers, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Timing
{
	public class GameEventWithArgument<T>
	{
		readonly List<Action<T>> _handlers = new List<Action<T>>();
		readonly List<Action<T>> _nonStatic = new List<Action<T>>();
		readonly object _sync = new object();

		/// <summary>
		/// Registers a handler. A static registration (the default) stays until it is unregistered; one that is not
		/// static is also dropped by RemoveNonStatic, which is for the end of a scene.
		/// </summary>
		public void RegWithEvent(Action<T> handler, bool regStatic = true)
		{
			lock (_sync)
			{
				_handlers.Add(handler);
				if (!regStatic)
				{
					_nonStatic.Add(handler);
				}
			}
		}

		/// <summary>Drops every registration that was not static.</summary>
		public void RemoveNonStatic()
		{
			lock (_sync)
			{
				foreach (Action<T> handler in _nonStatic)
				{
					_handlers.Remove(handler);
				}
				_nonStatic.Clear();
			}
		}

		public void RegWithEvent<TArgument>(Action<TArgument> handler, bool regStatic = true) where TArgument : T
		{
			RegWithEvent(value => handler((TArgument)value), regStatic);
		}

		public void UnregWithEvent(Action<T> handler)
		{
			lock (_sync)
			{
				_handlers.Remove(handler);
				_nonStatic.Remove(handler);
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
