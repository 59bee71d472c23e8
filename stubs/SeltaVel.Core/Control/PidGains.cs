// Replacement for the framework's PID of a variable controller (three gains and the integral so far), written from its callers.
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

namespace SeltaVel.Core.Control
{
	public class PidGains
	{
		public Var<float> kP { get; } = new Var<float>(0.1f);

		public Var<float> kI { get; } = new Var<float>(0f);

		public Var<float> kD { get; } = new Var<float>(1.5f);

		/// <summary>The integral of the error so far.</summary>
		public float I { get; set; }

		public void SetProportional(float value)
		{
			kP.Us = value;
		}

		public void SetIntegral(float value)
		{
			kI.Us = value;
		}

		public void SetDerivative(float value)
		{
			kD.Us = value;
		}
	}
}
