// Replacement for the framework's M, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Getters
{
	/// <summary>Makes getters: M.m&lt;T&gt;(I =&gt; ...) reads from the subject, M.m(value) is a constant.</summary>
	public static class M
	{
		public static IVS<string, T> m<T>(Func<T, string> fn)
		{
			return new VS<string, T>(fn);
		}

		public static IVS<IToolTip, T> m<T>(Func<T, IToolTip> fn)
		{
			return new VS<IToolTip, T>(fn);
		}

		public static IVS<Color, T> m<T>(Func<T, Color> fn)
		{
			return new VS<Color, T>(fn);
		}

		public static IVS<float, T> m<T>(Func<T, float> fn)
		{
			return new VS<float, T>(fn);
		}

		public static IVS<bool, T> m<T>(Func<T, bool> fn)
		{
			return new VS<bool, T>(fn);
		}

		public static IVS<SeltaVel.Ui.Elements.UiDef, T> m<T>(Func<T, SeltaVel.Ui.Elements.UiDef> fn)
		{
			return new VS<SeltaVel.Ui.Elements.UiDef, T>(fn);
		}

		public static IVS<Texture2D, T> m<T>(Func<T, Texture2D> fn)
		{
			return new VS<Texture2D, T>(fn);
		}

		/// <summary>A getter of any convertible value; the constraint keeps it from taking calls that the typed overloads serve.</summary>
		public static IVS<TValue, T> m<T, TValue>(Func<T, TValue> fn) where TValue : IConvertible
		{
			return new VS<TValue, T>(fn);
		}

		/// <summary>The format filled with the value the function reads from the subject.</summary>
		public static IVS<string, T> gfs<T, TValue>(string format, Func<T, TValue> fn)
		{
			return new VS<string, T>(s => string.Format(format ?? "{0}", fn(s)));
		}

		/// <summary>A format read from the subject, filled with a value read from it.</summary>
		public static IVS<string, T> gfsm<T, TValue>(Func<T, string> format, Func<T, TValue> fn)
		{
			return new VS<string, T>(s => string.Format(format(s) ?? "{0}", fn(s)));
		}

		/// <summary>A getter that reads the subject the first time and keeps that value.</summary>
		public static IVS<TValue, T> mEvalOnce<T, TValue>(Func<T, TValue> fn)
		{
			return new EvalOnce<TValue, T>(fn);
		}

		public static IVS<string, T> mEvalOnce<T>(Func<T, string> fn)
		{
			return new EvalOnce<string, T>(fn);
		}

		public static IVS<IToolTip, T> mEvalOnce<T>(Func<T, IToolTip> fn)
		{
			return new EvalOnce<IToolTip, T>(fn);
		}

		private class EvalOnce<TValue, TSubject> : IVS<TValue, TSubject>
		{
			private readonly Func<TSubject, TValue> _fn;

			private bool _done;

			private TValue _value;

			public EvalOnce(Func<TSubject, TValue> fn)
			{
				_fn = fn;
			}

			public TValue GetFromSubject(TSubject subject)
			{
				if (!_done)
				{
					_value = _fn(subject);
					_done = true;
				}
				return _value;
			}
		}

		public static IVS<float, T> m<T>(Func<T, int> fn)
		{
			return new VS<float, T>(s => fn(s));
		}

		public static IVS<SeltaVel.Ui.Elements.UiDef, T> m<T>(SeltaVel.Ui.Elements.UiDef value)
		{
			return new VS<SeltaVel.Ui.Elements.UiDef, T>(s => value);
		}

		public static VConst<SeltaVel.Ui.Consoles.Styles.StylePlus, T> m<T>(SeltaVel.Ui.Consoles.Styles.StylePlus value)
		{
			return new VConst<SeltaVel.Ui.Consoles.Styles.StylePlus, T>(value);
		}

		public static IVS<string, T> m<T>(string value)
		{
			return new VS<string, T>(s => value);
		}

		public static IVS<IToolTip, T> m<T>(IToolTip value)
		{
			return new VS<IToolTip, T>(s => value);
		}

		public static IVS<float, T> m<T>(float value)
		{
			return new VS<float, T>(s => value);
		}

		public static IVS<bool, T> m<T>(bool value)
		{
			return new VS<bool, T>(s => value);
		}

		/// <summary>A constant colour, usable with or without a subject (M.m&lt;Color&gt;(c) is the plain value).</summary>
		public static VConst<Color, T> m<T>(Color value)
		{
			return new VConst<Color, T>(value);
		}

		/// <summary>A fixed number with a description of it, which the getter does not need.</summary>
		public static IVS<float, T> m<T>(float value, string description)
		{
			return new VS<float, T>(s => value);
		}

		/// <summary>A fixed tip with a description of it, which the getter does not need.</summary>
		public static IVS<IToolTip, T> m<T>(IToolTip value, string description)
		{
			return new VS<IToolTip, T>(s => value);
		}

		/// <summary>A number read from the subject, with a description of it, which the getter does not need.</summary>
		public static IVS<float, T> m<T>(Func<T, float> fn, string description)
		{
			return new VS<float, T>(fn);
		}

		/// <summary>Text read from the subject, with a description of it, which the getter does not need.</summary>
		public static IVS<string, T> m<T>(Func<T, string> fn, string description)
		{
			return new VS<string, T>(fn);
		}

		public static VA<T> m<T>(T value)
		{
			return new VA<T>(value);
		}

		public static VA<T> m<T>(Func<T> fn)
		{
			return new VA<T>(fn);
		}

		public static VA<string> m(string value)
		{
			return new VA<string>(value);
		}

		public static VA<IToolTip> m(IToolTip value)
		{
			return new VA<IToolTip>(value);
		}
	}
}
