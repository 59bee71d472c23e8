// Replacement for the framework's LinearLerpController (a value that moves towards its target at a steady rate), written from its callers.
using System;

namespace SeltaVel.Core.Widgets.Lerping
{
	public class LinearLerpController : ILerpController
	{
		float _target;

		public LinearLerpController(float lerpTime)
		{
			LerpTime = lerpTime;
		}

		public float Current { get; private set; }

		public float LerpTime { get; set; }

		public void AimFor(float target)
		{
			_target = target;
		}

		/// <summary>Moves at 1/LerpTime a second towards the target (at once when LerpTime is not above 0).</summary>
		public void Update(float deltaTime)
		{
			if (LerpTime <= 0f)
			{
				Current = _target;
				return;
			}
			float step = deltaTime / LerpTime;
			float difference = _target - Current;
			Current = Math.Abs(difference) <= step ? _target : Current + Math.Sign(difference) * step;
		}
	}
}
