// Replacement for the framework's SteerPoint, written from its callers.
using UnityEngine;

namespace SeltaVel.Ai.Modules.Behaviour.Interfaces
{
	/// <summary>
	/// Where an AI is and where it wants to be: the goal, how far it is, and the rotation to end on.
	/// </summary>
	public class SteerPoint
	{
		public Vector3 OurPos { get; set; }

		public Vector3 GamePos { get; private set; }

		public float Distance { get; private set; }

		/// <summary>Where the goal is from the platform.</summary>
		public Vector3 LocalPos
		{
			get
			{
				return GamePos - OurPos;
			}
		}

		/// <summary>The goal's height above sea level.</summary>
		public float AltitudeAboveMeanSeaLevel
		{
			get
			{
				return GamePos.y;
			}
		}

		public bool IsFar { get; private set; }

		public Quaternion RotationToEndOn { get; set; } = Quaternion.identity;

		/// <summary>
		/// The bearing of the goal from the platform's heading, in degrees, positive to the right.
		/// </summary>
		public float Azimuth { get; set; }

		/// <summary>
		/// The angle of the goal above the platform's heading, in degrees.
		/// </summary>
		public float Elevation { get; set; }

		/// <summary>
		/// The angle of the goal above the horizontal, from its height difference alone, in degrees.
		/// </summary>
		public float ElevationForAltitudeComponentOnly { get; set; }

		public float PlatformRollAngle { get; set; }

		public float PlatformPitchAngle { get; set; }

		public void SetGoal(Vector3 position, float distance, bool far)
		{
			GamePos = position;
			Distance = distance;
			IsFar = far;
		}
	}
}
