// Replacement for the framework's AdvRespondingModuleVariableGoverner, written from its callers.
using System;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;

namespace SeltaVel.Common.Controls
{
	/// <summary>
	/// A responding module that governs a value: a resting value (changed by stimuli no faster than
	/// its rate allows) to which the drive asked of it is added, kept between its minimum and
	/// maximum, and passed to the block's assessment each update.
	/// </summary>
	public class AdvRespondingModuleVariableGoverner : AdvRespondingModule
	{
		private Action<ISectorTimeStep, float> _assess;

		public AdvRespondingModuleVariableGoverner(uint uniqueId) : base(uniqueId)
		{
		}

		public float _min = -1f;

		public float _max = 1f;

		public float _maxChangePerSecond = 1f;

		/// <summary>
		/// The value governed; its own Min and Max (no bound until set) hold it as well.
		/// </summary>
		public VarFloatClamp GovernedValue { get; } = new VarFloatClamp(0f, float.MinValue, float.MaxValue);

		/// <summary>Whether a value leaving the range is held at its ends or wrapped round (as an angle is).</summary>
		public ClampMode ClampMode { get; set; } = ClampMode.Clamp;

		public override float Min
		{
			get
			{
				return _min;
			}
			set
			{
				_min = value;
			}
		}

		public override float Max
		{
			get
			{
				return _max;
			}
			set
			{
				_max = value;
			}
		}

		public float MaxTimesPowerScale
		{
			get
			{
				return _max * PowerScale.Us;
			}
		}

		public void ConfigureAdvanced(IControlUser user, Action<ISectorTimeStep, float> assess, float initial, float min, float max, float maxChangePerSecond)
		{
			Configure(user, null);
			_assess = assess;
			_min = min;
			_max = max;
			_maxChangePerSecond = maxChangePerSecond;
			GovernedValue.Us = Clamp(initial);
		}

		private float Clamp(float value)
		{
			float min = _min;
			float max = _max;
			if (ClampMode == ClampMode.Wrap && max > min)
			{
				float span = max - min;
				float wrapped = (value - min) % span;
				if (wrapped < 0f)
				{
					wrapped += span;
				}
				return min + wrapped;
			}
			return Math.Max(min, Math.Min(max, value));
		}

		public void IncreaseGovernedValue(float deltaTime, float factor)
		{
			ChangeGovernedValue(deltaTime, Math.Abs(factor));
		}

		public void DecreaseGovernedValue(float deltaTime, float factor)
		{
			ChangeGovernedValue(deltaTime, -Math.Abs(factor));
		}

		/// <summary>
		/// Moves the value by its rate times the time passed times the factor.
		/// </summary>
		public void ChangeGovernedValue(float deltaTime, float factor)
		{
			GovernedValue.Us = Clamp(GovernedValue.Us + _maxChangePerSecond * deltaTime * factor);
		}

		public void MoveGovernedValueTowards(float target, float deltaTime)
		{
			float step = _maxChangePerSecond * deltaTime;
			float now = GovernedValue.Us;
			float next = target > now ? Math.Min(target, now + step) : Math.Max(target, now - step);
			GovernedValue.Us = Clamp(next);
		}

		/// <summary>
		/// The governed value is the resting value; the drive asked of it this update is added to it, and the sum, kept in
		/// range, becomes the control value.
		/// </summary>
		public override void Respond(ISectorTimeStep dt)
		{
			float drive = Request.Complete() + InstantRequest.Complete();
			ControlValueNow = Clamp(GovernedValue.Us + drive);
			if (_assess != null)
			{
				_assess(dt, ControlValueNow);
			}
		}
	}
}
