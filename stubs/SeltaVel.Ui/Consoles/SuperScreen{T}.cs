// Replacement for the framework's SuperScreen, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Tips;
using SeltaVel.Core.Help;

namespace SeltaVel.Ui.Consoles
{
	/// <summary>A screen that builds its own segments about a subject.</summary>
	public abstract class SuperScreen<T> : SuperScreen
	{
		public T _focus;

		protected SuperScreen(ConsoleWindow window, T focus) : base(window)
		{
			_focus = focus;
		}

		protected IVS<string, T> m(Func<T, string> fn)
		{
			return M.m(fn);
		}

		protected IVS<IToolTip, T> m(Func<T, IToolTip> fn)
		{
			return M.m(fn);
		}

		protected IVS<Color, T> m(Func<T, Color> fn)
		{
			return M.m(fn);
		}

		protected IVS<float, T> m(Func<T, float> fn)
		{
			return M.m(fn);
		}

		protected VA<TValue> m<TValue>(TValue value)
		{
			return new VA<TValue>(value);
		}

		protected IVS<string, TS> m<TS>(Func<TS, string> fn)
		{
			return M.m(fn);
		}

		protected IVS<IToolTip, TS> m<TS>(Func<TS, IToolTip> fn)
		{
			return M.m(fn);
		}

		protected IVS<Color, TS> m<TS>(Func<TS, Color> fn)
		{
			return M.m(fn);
		}

		protected IVS<float, TS> m<TS>(Func<TS, float> fn)
		{
			return M.m(fn);
		}

		protected IVS<bool, TS> m<TS>(Func<TS, bool> fn)
		{
			return M.m(fn);
		}

		protected IVS<string, TS> m<TS>(string value)
		{
			return M.m<TS>(value);
		}

		protected IVS<IToolTip, TS> m<TS>(IToolTip value)
		{
			return M.m<TS>(value);
		}

		protected IVS<float, TS> m<TS>(float value)
		{
			return M.m<TS>(value);
		}

		protected VConst<SeltaVel.Ui.Consoles.Styles.StylePlus, TS> m<TS>(SeltaVel.Ui.Consoles.Styles.StylePlus value)
		{
			return M.m<TS>(value);
		}

		protected VA<TValue> m<TValue>(Func<TValue> fn)
		{
			return M.m(fn);
		}

		protected static float R0(float value)
		{
			return Rounding.R0(value);
		}

		protected static float R1(float value)
		{
			return Rounding.R1(value);
		}

		protected static float R2(float value)
		{
			return Rounding.R2(value);
		}
	}
}
