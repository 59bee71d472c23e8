/*
 * Asks its delegates for the position and the validity on every read, so the answers can change
 * over time.
 */
using System;
using UnityEngine;

namespace SeltaVel.Core.Returns.Positions
{
	public class PositionReturnPosition : PositionReturnAbstract
	{
		private Func<Vector3> _fnPosition;
		private Func<bool> _fnValid;

		/// <summary>Without a validity function the position stays valid until CleanUp.</summary>
		public PositionReturnPosition(Func<Vector3> fnPosition, Func<bool> fnValid = null)
		{
			_fnPosition = fnPosition;
			_fnValid = fnValid;
		}

		/// <summary>
		/// A null position delegate, including after CleanUp, makes the result invalid even if
		/// fnValid would return true.
		/// </summary>
		public override bool Valid => _fnPosition != null && (_fnValid == null || _fnValid());

		public override Vector3 Position => _fnPosition != null ? _fnPosition() : Vector3.zero;

		public override void CleanUp()
		{
			_fnPosition = null;
			_fnValid = null;
		}
	}
}
