// Replacement for the framework's parameterless game event (a list of handlers called when it happens), written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Timing
{
	public class GameEvent
	{
		readonly List<Action> _handlers = new List<Action>();
		readonly object _sync = new object();

		/// <summary>Registers a handler. With allowDuplicates false a handler already registered is not added again.</summary>
		public void RegWithEvent(Action handler, bool allowDuplicates = true)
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

		public void UnregWithEvent(Action handler)
		{
			lock (_sync)
			{
				_handlers.Remove(handler);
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
