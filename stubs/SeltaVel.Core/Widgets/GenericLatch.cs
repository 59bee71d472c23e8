// Replacement for the framework's GenericLatch (a link to one other object, with calls on latching and unlatching), written from its callers.
using System;

namespace SeltaVel.Core.Widgets
{
	public class GenericLatch<T> where T : class
	{
		readonly Action<T> _onLatch;
		readonly Action<T> _onUnlatch;

		public GenericLatch(Action<T> onLatch, Action<T> onUnlatch)
		{
			_onLatch = onLatch;
			_onUnlatch = onUnlatch;
		}

		/// <summary>What this is latched to, or null.</summary>
		public T Them { get; private set; }

		public bool IsLatched => Them != null;

		public void LatchToThis(T them)
		{
			if (ReferenceEquals(Them, them))
			{
				return;
			}
			Unlatch();
			Them = them;
			if (them != null)
			{
				_onLatch?.Invoke(them);
			}
		}

		public void Unlatch()
		{
			T them = Them;
			if (them == null)
			{
				return;
			}
			Them = null;
			_onUnlatch?.Invoke(them);
		}

		/// <summary>Unlatches only when latched to the given one.</summary>
		public void Unlatch(T them)
		{
			if (them != null && ReferenceEquals(Them, them))
			{
				Unlatch();
			}
		}

		public void CleanUp()
		{
			Unlatch();
		}
	}
}
