// Replacement for the framework's VSAT, written from its callers.
using System;

namespace SeltaVel.Ui.Consoles.Getters
{
	/// <summary>A value worked out from its subject by a function each time it is asked for.</summary>
	public class VSAT<TValue, TSubject> : VS<TValue, TSubject>
	{
		public VSAT(Func<TSubject, TValue> fn) : base(fn)
		{
		}
	}
}
