// Replacement for the framework's VarEquation, written from its callers.
using System;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

namespace SeltaVel.Common.ChalkBoards
{
	/// <summary>
	/// An equation kept as a setting, and the value it last worked out to.
	/// </summary>
	public class VarEquation : Var<string>
	{
		public VarEquation(string equation, int maxLength) : base(equation)
		{
			MaxLength = maxLength;
		}

		public int MaxLength { get; private set; }

		public double EvaluatedResult { get; private set; }

		/// <summary>
		/// Why the equation last failed to work out, or null.
		/// </summary>
		public string Error { get; private set; }

		/// <summary>
		/// Called with the result each time the equation is worked out.
		/// </summary>
		public event Action<double> Evaluated;

		public double Evaluate(Func<string, double?> lookup)
		{
			try
			{
				EvaluatedResult = EquationParser.Evaluate(Us, lookup);
				Error = null;
			}
			catch (FormatException e)
			{
				EvaluatedResult = 0d;
				Error = e.Message;
			}
			if (Evaluated != null)
			{
				Evaluated(EvaluatedResult);
			}
			return EvaluatedResult;
		}
	}
}
