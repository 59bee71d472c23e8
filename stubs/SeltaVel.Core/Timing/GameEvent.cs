// Replacement for the framework's parameterless game event (a list of handlers called when it happens), written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Timing
{
	public class GameEvent
	{
		readonly List<Action> _handlers = new List<Action>();
		readonly List<Action> _nonStatic = new List<Action>();
		readonly object _sync = new object();

		/// <summary>
		/// Registers a handler. A static registration (the default) stays until it is unregistered; one that is not
		/// static is also dropped by RemoveNonStatic, which is for the end of a scene.
		/// With clear, the handlers registered before this one are dropped first. A handler already registered is kept once.
		/// </summary>
		public void RegWithEvent(Action handler, bool regStatic = true, bool clear = false)
		{
			lock (_sync)
			{
				if (clear)
				{
					_handlers.Clear();
					_nonStatic.Clear();
				}
				if (_handlers.Contains(handler))
				{
					return;
				}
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
				foreach (Action handler in _nonStatic)
				{
					_handlers.Remove(handler);
				}
				_nonStatic.Clear();
			}
		}

		public void UnregWithEvent(Action handler)
		{
			lock (_sync)
			{
				_handlers.Remove(handler);
				_nonStatic.Remove(handler);
			}
		}

		public void Trigger()
		{
			Action[] handlers;
			lock (_sync)
			{
				handlers = _handlers.ToArray();
			}
			foreach (Action handler in handlers)
			{
				handler();
			}
		}
	}
}
