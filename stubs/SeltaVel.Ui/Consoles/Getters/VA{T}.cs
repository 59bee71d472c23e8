// Replacement for the framework's VA, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles.Getters
{
	/// <summary>A value that needs no subject: a constant or a function of nothing.</summary>
	public class VA<T> : IV<T>, IVS<T, object>
	{
		private readonly Func<T> _fn;
		private readonly T _value;

		public VA(Func<T> fn)
		{
			_fn = fn;
		}

		public VA(T value)
		{
			_value = value;
		}

		public T GetValue()
		{
			return _fn != null ? _fn() : _value;
		}

		public T Get()
		{
			return GetValue();
		}

		public T GetFromSubject(object subject)
		{
			return GetValue();
		}
	}
}
