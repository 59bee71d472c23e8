// Replacement for the framework's named Callback (an event with a name that calls what registered with it), written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Help
{
	public class Callback
	{
		readonly List<Action> _handlers = new List<Action>();

		public Callback(string name)
		{
			Name = name;
		}

		public string Name { get; }

		public void RegWithEvent(Action handler)
		{
			_handlers.Add(handler);
		}

		public void UnregWithEvent(Action handler)
		{
			_handlers.Remove(handler);
		}

		/// <summary>Calls every registered handler, in the order they registered.</summary>
		public void CallMyEvent()
		{
			foreach (Action handler in _handlers.ToArray())
			{
				handler();
			}
		}
	}
}
