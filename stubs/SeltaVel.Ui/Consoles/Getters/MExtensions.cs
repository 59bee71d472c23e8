// Replacement for the framework's MExtensions, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Getters
{
	/// <summary>Turns a value into a constant getter: "text".m(), 1f.m&lt;T&gt;().</summary>
	public static class MExtensions
	{
		public static VA<T> m<T>(this T value)
		{
			return new VA<T>(value);
		}

		public static IVS<IToolTip, TSubject> m<TSubject>(this IToolTip value)
		{
			return new VS<IToolTip, TSubject>(s => value);
		}

		public static IVS<float, TSubject> m<TSubject>(this float value)
		{
			return new VS<float, TSubject>(s => value);
		}
	}
}
