// Replacement for the framework's GenericLatchWithMany (links to many other objects, with calls on latching and unlatching), written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Widgets
{
	public class GenericLatchWithMany<T> where T : class
	{
		readonly Action<T> _onLatch;
		readonly Action<T> _onUnlatch;

		public GenericLatchWithMany(Action<T> onLatch, Action<T> onUnlatch)
		{
			_onLatch = onLatch;
			_onUnlatch = onUnlatch;
		}

		/// <summary>Everything this is latched to.</summary>
		public List<T> Them { get; } = new List<T>();

		public bool IsLatched => Them.Count > 0;

		/// <summary>Called with each object as it is unlatched.</summary>
		public Action<T> CallbackWhenUnlatched { get; set; }

		public void LatchToThis(T them)
		{
			if (them == null || Them.Contains(them))
			{
				return;
			}
			Them.Add(them);
			_onLatch?.Invoke(them);
		}

		public void Unlatch(T them)
		{
			if (!Them.Remove(them))
			{
				return;
			}
			_onUnlatch?.Invoke(them);
			CallbackWhenUnlatched?.Invoke(them);
		}

		public void UnlatchAll()
		{
			foreach (T them in Them.ToArray())
			{
				Unlatch(them);
			}
		}
	}
}
