// Replacement for the framework's VConst, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles.Getters
{
	/// <summary>A constant that serves both as a value of a subject and as a value without one.</summary>
	public class VConst<TValue, TSubject> : IVS<TValue, TSubject>, IV<TValue>
	{
		private readonly TValue _value;

		public VConst(TValue value)
		{
			_value = value;
		}

		public TValue Get()
		{
			return _value;
		}

		public TValue GetFromSubject(TSubject subject)
		{
			return _value;
		}
	}
}
