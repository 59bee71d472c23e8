// Replacement for the framework's VariableControllerMaster (a PID controller with its settings: gains, an optional fixed set point and set point adjustments), written from its callers.
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

namespace SeltaVel.Core.Control
{
	public class VariableControllerMaster : PrototypeSystem
	{
		float _lastError;
		float _lastTime = float.NaN;

		public VariableControllerMaster(uint uniqueId) : base(uniqueId)
		{
		}

		public Var<VariableControllerType> Type { get; } = new Var<VariableControllerType>(VariableControllerType.Internal);

		public PidGains Pid { get; } = new PidGains();

		/// <summary>How many PID blocks serve this controller.</summary>
		public PidAvailability PidAvailability { get; } = new PidAvailability();

		/// <summary>The set point used instead of the one measured against, while FakeSetPointInUse.</summary>
		public Var<float> FakeSetPoint { get; } = new Var<float>(0f);

		public VarBool FakeSetPointInUse { get; } = new VarBool(false);

		/// <summary>A further setting whose meaning depends on the controller's use.</summary>
		public Var<float> AuxParam { get; } = new Var<float>(0f);

		/// <summary>Added to the set point (after SetPointMultiple).</summary>
		public Var<float> SetPointAdjust { get; } = new Var<float>(0f);

		/// <summary>The set point is multiplied by this.</summary>
		public Var<float> SetPointMultiple { get; } = new Var<float>(1f);

		/// <summary>The range and step the fixed set point is edited in.</summary>
		public float MinimumOfFakeSetPoint { get; set; } = -10000f;

		public float MaximumOfFakeSetPoint { get; set; } = 10000f;

		public float IncrementOfFakeSetPoint { get; set; } = 0.001f;

		/// <summary>The controller's output for a new measurement taken at the given time (seconds).</summary>
		public float NewMeasurement(float setPoint, float measurement, float time)
		{
			float target = FakeSetPointInUse.Us ? FakeSetPoint.Us : setPoint;
			target = target * SetPointMultiple.Us + SetPointAdjust.Us;
			float error = target - measurement;
			float dt = float.IsNaN(_lastTime) ? 0f : time - _lastTime;
			float derivative = dt > 0f ? (error - _lastError) / dt : 0f;
			if (dt > 0f)
			{
				Pid.I += error * dt;
			}
			_lastError = error;
			_lastTime = time;
			return Pid.kP.Us * (error + Pid.kD.Us * derivative) + Pid.kI.Us * Pid.I;
		}
	}
}
