// Replacement for the framework's Shield, written from its callers: it keeps its place, size and
// last impact and draws nothing.
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Effects.Shields
{
	/// <summary>
	/// A shield bubble. It keeps where it stands, its diameter and the last impact on it; nothing is
	/// drawn here.
	/// </summary>
	public class Shield : MonoBehaviour
	{
		public Vector3d UniversalPosition { get; private set; }

		public float Diameter { get; private set; } = 1f;

		public Vector3 LastImpactPosition { get; private set; }

		public float LastImpactSize { get; private set; }

		public void PositionUsingUniversalPosition(Vector3d universalPosition, Quaternion rotation)
		{
			UniversalPosition = universalPosition;
			transform.position = universalPosition.ToSingle();
			transform.rotation = rotation;
		}

		public void Scale(float diameter)
		{
			Diameter = diameter;
			transform.localScale = Vector3.one * diameter;
		}

		public void Impact(Vector3 position, float size)
		{
			LastImpactPosition = position;
			LastImpactSize = size;
		}
	}
}
