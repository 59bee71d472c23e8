// Replacement for the framework's ChalkBoard, written from its callers.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SeltaVel.Common.ChalkBoards
{
	/// <summary>
	/// A set of named values (the number properties of the chalkboard) and the equations over them
	/// (its VarEquation properties), which Evaluate works out in turn.
	/// </summary>
	public abstract class ChalkBoard
	{
		/// <summary>
		/// Works out every equation from the current values.
		/// </summary>
		public void Evaluate()
		{
			Dictionary<string, double> values = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
			List<VarEquation> equations = new List<VarEquation>();
			foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (property.GetIndexParameters().Length != 0)
				{
					continue;
				}
				Type type = property.PropertyType;
				if (type == typeof(float) || type == typeof(double) || type == typeof(int))
				{
					values[property.Name] = Convert.ToDouble(property.GetValue(this));
				}
				else if (typeof(VarEquation).IsAssignableFrom(type))
				{
					VarEquation equation = property.GetValue(this) as VarEquation;
					if (equation != null)
					{
						equations.Add(equation);
					}
				}
			}
			foreach (VarEquation equation in equations)
			{
				equation.Evaluate(name =>
				{
					double value;
					return values.TryGetValue(name, out value) ? value : (double?)null;
				});
			}
		}
	}
}
