// Replacement for the framework's VarEquationTargetter, written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SeltaVel.Common.ChalkBoards;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

namespace SeltaVel.Common.Chalkboards
{
	/// <summary>
	/// Sends the result of an equation to one of the targetter's own methods, chosen by index
	/// among those marked as targets, which act on the target given when attached.
	/// </summary>
	public abstract class VarEquationTargetter<T> : Var<int> where T : class
	{
		private VarEquation _equation;

		protected VarEquationTargetter(int initial) : base(initial)
		{
		}

		public T Target { get; private set; }

		/// <summary>
		/// The methods an equation can be sent to, in the order they are declared.
		/// </summary>
		public List<MethodInfo> TargetMethods
		{
			get
			{
				return GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
					.Where(m => m.GetCustomAttributesData().Any(a => a.AttributeType.Name == "LocalTargetScrapedAttribute"))
					.Where(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(double))
					.OrderBy(m => m.MetadataToken)
					.ToList();
			}
		}

		public void Attach(T target, VarEquation equation)
		{
			if (_equation != null)
			{
				_equation.Evaluated -= Send;
			}
			Target = target;
			_equation = equation;
			if (_equation != null)
			{
				_equation.Evaluated += Send;
			}
		}

		private void Send(double value)
		{
			List<MethodInfo> methods = TargetMethods;
			if (Target == null || Us < 0 || Us >= methods.Count)
			{
				return;
			}
			methods[Us].Invoke(this, new object[] { value });
		}
	}
}
