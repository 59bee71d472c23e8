// Replacement for the framework's VibrationModule, written from its callers.
using SeltaVel.Common.Modules;
using UnityEngine;

namespace SeltaVel.Common.Vibrations
{
	/// <summary>
	/// Measures a construct's velocity each fixed update, and how much it changed since the last.
	/// </summary>
	public abstract class VibrationModule<TConstruct, TBlock, TBlockPart> : AbstractAllConstructModule<TConstruct, TBlock, TBlockPart>, IVibration
	{
		protected VibrationModule(TConstruct construct) : base(construct)
		{
		}

		public Vector3 Velocity { get; private set; }

		/// <summary>
		/// The change in velocity between the last two measurements.
		/// </summary>
		public Vector3 VelocityChange { get; private set; }

		protected abstract Vector3 GetGlobalVelocity();

		protected void MeasureData()
		{
			Vector3 velocity = GetGlobalVelocity();
			VelocityChange = velocity - Velocity;
			Velocity = velocity;
		}

		/// <summary>
		/// The velocity measured last, which every point of the construct shares.
		/// </summary>
		public Vector3 GetLinearRate(Vector3 localPosition)
		{
			return Velocity;
		}
	}
}
