// Replacement for the framework's VS, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles.Getters
{
	/// <summary>A value worked out from its subject by a function.</summary>
	public class VS<TValue, TSubject> : IVS<TValue, TSubject>
	{
		private readonly Func<TSubject, TValue> _fn;

		public VS(Func<TSubject, TValue> fn)
		{
			_fn = fn;
		}

		public TValue GetFromSubject(TSubject subject)
		{
			return _fn == null ? default(TValue) : _fn(subject);
		}
	}
}
