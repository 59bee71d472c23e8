/*
 * Contract for a wheel block that joins the block, alive, flag-state and returns interfaces with
 * the wheel's position, radius, spin and grounding. It also holds a settable Track and TrackId.
 */
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Returns.Interfaces;
using UnityEngine;

namespace SeltaVel.Blocks.Wheels
{
	public interface IWheel : IBlock, IAlive, IFlagState, IBlockForReturns
	{
		Vector3 LocalWheelPosition { get; }

		Track CurrentTrack { get; set; }

		long TrackId { get; set; }

		float AngularVelocity { get; }

		bool IsGrounded { get; }

		float Radius { get; }

		bool IsTurning { get; }

		int Direction { get; }

		bool IsBalloon { get; }
	}
}
