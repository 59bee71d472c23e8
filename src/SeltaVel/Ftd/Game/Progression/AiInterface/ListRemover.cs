/*
 * Collects every item that the subclass's NotNeeded test accepts, then passes each one to the
 * subclass's Remove along with the given handler.
 */
using System.Collections.Generic;

namespace SeltaVel.Ftd.Game.Progression.AiInterface
{
	public abstract class ListRemover<T, THandler>
	{
		protected abstract bool NotNeeded(T thing);

		protected abstract void Remove(T thing, THandler handler);

		public void Remove(IEnumerable<T> list, THandler handler)
		{
			// Stays null until the first unneeded item, so a pass that finds nothing allocates no
			// list. Gathering first means Remove never runs while the source sequence is still
			// being enumerated.
			List<T> unneeded = null;
			foreach (T item in list)
			{
				if (this.NotNeeded(item))
				{
					if (unneeded == null)
					{
						unneeded = new List<T>();
					}
					unneeded.Add(item);
				}
			}
			if (unneeded != null)
			{
				foreach (T t in unneeded)
				{
					this.Remove(t, handler);
				}
			}
		}
	}
}
