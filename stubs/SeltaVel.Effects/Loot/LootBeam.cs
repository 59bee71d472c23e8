// Replacement for the framework's LootBeam, written from its callers: it keeps its place, colour
// and scale and draws nothing.
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Effects.Loot
{
	/// <summary>
	/// The column of light over a resource dump. It keeps where it stands, its colour, its scale and
	/// whether it shows; nothing is drawn here.
	/// </summary>
	public class LootBeam : MonoBehaviour
	{
		public Vector3d UniversalPosition { get; private set; }

		public Color32 BeamColor { get; private set; }

		public float BeamScale { get; private set; } = 1f;

		public bool Showing { get; private set; } = true;

		public void PositionUsingUniversalPosition(Vector3d universalPosition, Quaternion rotation)
		{
			UniversalPosition = universalPosition;
			transform.position = universalPosition.ToSingle();
			transform.rotation = rotation;
		}

		public void Color(Color32 color)
		{
			BeamColor = color;
		}

		public void SetScale(float scale)
		{
			BeamScale = scale;
		}

		public void Show()
		{
			Showing = true;
		}

		public void Hide()
		{
			Showing = false;
		}
	}
}
