// Replacement for the framework's Quick, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

namespace SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers
{
	/// <summary>Makes interpretters for a variable of a data object, found by its member name.</summary>
	public static class Quick
	{
		private const System.Reflection.BindingFlags Members = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.FlattenHierarchy;

		/// <summary>The variable the data object holds under the name the getter gives.</summary>
		public static TVar FindVar<TData, TVar>(TData data, Func<TData, string> nameGetter) where TVar : class
		{
			if (data == null)
			{
				return null;
			}
			string name = nameGetter(data);
			for (Type type = data.GetType(); type != null; type = type.BaseType)
			{
				System.Reflection.FieldInfo field = type.GetField(name, Members);
				if (field != null)
				{
					return field.GetValue(data) as TVar;
				}
				System.Reflection.PropertyInfo property = type.GetProperty(name, Members);
				if (property != null)
				{
					return property.GetValue(data, null) as TVar;
				}
			}
			return null;
		}

		private static string Label<TData>(TData data, Func<TData, string> nameGetter)
		{
			return nameGetter(data) + " {0}";
		}

		private static Func<Var<float>, float, string> Format(Func<float, string> formatter)
		{
			if (formatter == null)
			{
				return null;
			}
			return (v, f) => formatter(f);
		}

		public static SubjectiveFloatClampedWithBar<Var<float>> Slider<TData>(TData data, Func<TData, string> nameGetter, Func<float, string> formatter = null)
		{
			Var<float> v = FindVar<TData, Var<float>>(data, nameGetter);
			VarFloatClamp c = v as VarFloatClamp;
			return new SubjectiveFloatClampedWithBar<Var<float>>(M.m<Var<float>>(c != null ? c.Min : 0f), M.m<Var<float>>(c != null ? c.Max : 1f), M.m<Var<float>>(x => x.Us), M.m<Var<float>>(0.01f), v, M.m<Var<float>>(Label(data, nameGetter)), (x, f) => x.Us = f, Format(formatter));
		}

		public static SubjectiveFloatClampedWithBar<Var<float>> SliderPercent<TData>(TData data, Func<TData, string> nameGetter)
		{
			return Slider(data, nameGetter, f => Mathf.RoundToInt(f * 100f) + "%");
		}

		public static SubjectiveFloatClampedWithNub<Var<float>> SliderNub<TData>(this TData data, Func<TData, string> nameGetter, Func<float, string> formatter = null)
		{
			Var<float> v = FindVar<TData, Var<float>>(data, nameGetter);
			VarFloatClamp c = v as VarFloatClamp;
			return new SubjectiveFloatClampedWithNub<Var<float>>(M.m<Var<float>>(c != null ? c.Min : 0f), M.m<Var<float>>(c != null ? c.Max : 1f), M.m<Var<float>>(x => x.Us), M.m<Var<float>>(0.01f), v, M.m<Var<float>>(Label(data, nameGetter)), (x, f) => x.Us = f, Format(formatter));
		}

		public static SubjectiveFloatClampedWithBar<Var<int>> SliderInt<TData>(TData data, Func<TData, string> nameGetter, Func<float, string> formatter = null)
		{
			Var<int> v = FindVar<TData, Var<int>>(data, nameGetter);
			VarIntClamp c = v as VarIntClamp;
			return new SubjectiveFloatClampedWithBar<Var<int>>(M.m<Var<int>>(c != null ? c.Min : 0f), M.m<Var<int>>(c != null ? c.Max : 100f), M.m<Var<int>>(x => (float)x.Us), M.m<Var<int>>(1f), v, M.m<Var<int>>(Label(data, nameGetter)), (x, f) => x.Us = Mathf.RoundToInt(f), formatter == null ? null : (Func<Var<int>, float, string>)((x, f) => formatter(f)));
		}

		public static SubjectiveFloatClampedWithNub<Var<int>> SliderNubInt<TData>(TData data, Func<TData, string> nameGetter, Func<float, string> formatter = null)
		{
			Var<int> v = FindVar<TData, Var<int>>(data, nameGetter);
			VarIntClamp c = v as VarIntClamp;
			return new SubjectiveFloatClampedWithNub<Var<int>>(M.m<Var<int>>(c != null ? c.Min : 0f), M.m<Var<int>>(c != null ? c.Max : 100f), M.m<Var<int>>(x => (float)x.Us), M.m<Var<int>>(1f), v, M.m<Var<int>>(Label(data, nameGetter)), (x, f) => x.Us = Mathf.RoundToInt(f), formatter == null ? null : (Func<Var<int>, float, string>)((x, f) => formatter(f)));
		}

		public static SubjectiveFloatClampedWithBarFromMiddle<Var<float>> SliderFromMiddle<TData>(this TData data, Func<TData, string> nameGetter, Func<float, string> formatter = null)
		{
			Var<float> v = FindVar<TData, Var<float>>(data, nameGetter);
			VarFloatClamp c = v as VarFloatClamp;
			return new SubjectiveFloatClampedWithBarFromMiddle<Var<float>>(M.m<Var<float>>(c != null ? c.Min : -1f), M.m<Var<float>>(c != null ? c.Max : 1f), M.m<Var<float>>(x => x.Us), M.m<Var<float>>(0.01f), M.m<Var<float>>(x => x.Initial), v, M.m<Var<float>>(Label(data, nameGetter)), (x, f) => x.Us = f, Format(formatter));
		}

		/// <summary>A slider whose data object is read again from the getter each time.</summary>
		public static SubjectiveFloatClampedWithBarFromMiddle<IV<TData>> SliderFromMiddleVariableSubject<TData>(IV<TData> dataGetter, Func<TData, string> nameGetter, Func<float, string> formatter = null)
		{
			Func<IV<TData>, Var<float>> find = g => FindVar<TData, Var<float>>(g.Get(), nameGetter);
			return new SubjectiveFloatClampedWithBarFromMiddle<IV<TData>>(
				M.m<IV<TData>>(g => find(g) is VarFloatClamp ? ((VarFloatClamp)find(g)).Min : -1f),
				M.m<IV<TData>>(g => find(g) is VarFloatClamp ? ((VarFloatClamp)find(g)).Max : 1f),
				M.m<IV<TData>>(g => find(g) == null ? 0f : find(g).Us),
				M.m<IV<TData>>(0.01f),
				M.m<IV<TData>>(g => find(g) == null ? 0f : find(g).Initial),
				dataGetter,
				M.m<IV<TData>>(g => nameGetter(g.Get()) + " {0}"),
				(g, f) =>
				{
					Var<float> v = find(g);
					if (v != null)
					{
						v.Us = f;
					}
				},
				formatter == null ? null : (Func<IV<TData>, float, string>)((g, f) => formatter(f)));
		}

		public static SubjectiveToggle<Var<bool>> Toggle<TData>(TData data, Func<TData, string> nameGetter)
		{
			Var<bool> v = FindVar<TData, Var<bool>>(data, nameGetter);
			return new SubjectiveToggle<Var<bool>>(v, M.m<Var<bool>>(nameGetter(data)), null, (x, b) => x.Us = b, null, x => x.Us);
		}

		public static SubjectiveDisplay<Var<float>> DisplayFloat<TData>(TData data, Func<TData, string> nameGetter)
		{
			Var<float> v = FindVar<TData, Var<float>>(data, nameGetter);
			string label = Label(data, nameGetter);
			return new SubjectiveDisplay<Var<float>>(v, M.m<Var<float>>(x => label.Replace("{0}", x.Us.ToString(System.Globalization.CultureInfo.InvariantCulture))));
		}

		public static TextInput<Var<string>> TextInput<TData>(TData data, Func<TData, string> nameGetter)
		{
			Var<string> v = FindVar<TData, Var<string>>(data, nameGetter);
			return new TextInput<Var<string>>(v, M.m<Var<string>>(x => x.Us), M.m<Var<string>>(nameGetter(data)), null, (x, s) => x.Us = s);
		}

		public static SubjectiveDoubleNubBar<Var<Vector2>> DoubleNubBar<TData>(TData data, Func<TData, string> nameGetter, Func<float, string> formatter = null)
		{
			Var<Vector2> v = FindVar<TData, Var<Vector2>>(data, nameGetter);
			VarVector2PairClamp c = v as VarVector2PairClamp;
			return new SubjectiveDoubleNubBar<Var<Vector2>>(M.m<Var<Vector2>>(c != null ? c.Min : 0f), M.m<Var<Vector2>>(c != null ? c.Max : 1f), new VS<Vector2, Var<Vector2>>(x => x.Us), v, M.m<Var<Vector2>>(nameGetter(data) + " {0} - {1}"), (x, p) => x.Us = p, formatter);
		}

		public static SubjectiveDoubleNubBar<Var<Vector2>> DoubleNubBarWithCustomMinMax<TData>(TData data, Func<TData, string> nameGetter, float min, float max, Func<float, string> formatter = null)
		{
			Var<Vector2> v = FindVar<TData, Var<Vector2>>(data, nameGetter);
			return new SubjectiveDoubleNubBar<Var<Vector2>>(M.m<Var<Vector2>>(min), M.m<Var<Vector2>>(max), new VS<Vector2, Var<Vector2>>(x => x.Us), v, M.m<Var<Vector2>>(nameGetter(data) + " {0} - {1}"), (x, p) => x.Us = p, formatter);
		}
	}
}
