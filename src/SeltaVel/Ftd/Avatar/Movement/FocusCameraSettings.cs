using SeltaVel.Core.Returns;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Movement
{
	/// <summary>
	/// Where an external camera should look and how: the point to follow, the distance to keep and
	/// how fast to move there, both following from why the camera is being moved.
	/// </summary>
	public class FocusCameraSettings
	{
		public FocusCameraSettings(IPositionReturn positionOfFocus, DistanceChangeMethod method)
		{
			PositionOfFocus = positionOfFocus;
			Method = method;
			switch (method)
			{
				case DistanceChangeMethod.SnapToTargetDistance:
					Distance = 30f;
					LerpSpeed = 1f;
					break;
				case DistanceChangeMethod.MaintainCurrentFocusDistance:
					// Keeps the distance the camera has from the new point when focusing starts.
					Distance = Camera.main != null && positionOfFocus != null && positionOfFocus.Valid ? Vector3.Distance(Camera.main.transform.position, positionOfFocus.Position) : 30f;
					LerpSpeed = 0.1f;
					break;
				default:
					// A strategic focus on a force stands well back and glides there.
					Distance = 300f;
					LerpSpeed = 0.05f;
					break;
			}
		}

		public IPositionReturn PositionOfFocus { get; }

		public DistanceChangeMethod Method { get; }

		/// <summary>
		/// How far back along the view direction the camera settles from the point.
		/// </summary>
		public float Distance { get; }

		/// <summary>
		/// Fraction of the remaining way the camera moves each update; 1 jumps straight there.
		/// </summary>
		public float LerpSpeed { get; }
	}
}
