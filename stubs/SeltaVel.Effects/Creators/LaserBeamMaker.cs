// Replacement for the framework's LaserBeamMaker, written from its callers.
using UnityEngine;
using SeltaVel.Effects.Creators.Lasers;

namespace SeltaVel.Effects.Creators
{
	/// <summary>
	/// Makes a laser beam object at a place: a game object with a two-point line and the beam
	/// component asked for, holding the length, width and colour given.
	/// </summary>
	public class LaserBeamMaker
	{
		private readonly Vector3 _position;
		private readonly Quaternion _rotation;

		public LaserBeamMaker(Vector3 position, Quaternion rotation)
		{
			_position = position;
			_rotation = rotation;
		}

		public float MaxLength { get; set; } = 1000f;

		public float Width { get; set; } = 0.1f;

		public Color Color { get; set; } = Color.red;

		public Vector3 LocalPosition { get; set; }

		public GameObject MakeBeam<T>() where T : LaserBeams
		{
			GameObject gameObject = new GameObject("Laser beam");
			gameObject.transform.position = _position;
			gameObject.transform.rotation = _rotation;
			LineRenderer line = gameObject.AddComponent<LineRenderer>();
			line.useWorldSpace = false;
			line.positionCount = 2;
			line.SetPosition(0, LocalPosition);
			line.SetPosition(1, LocalPosition + new Vector3(0f, 0f, MaxLength));
			T beam = gameObject.AddComponent<T>();
			beam.LineRenderer = line;
			beam.SetMaxLength(MaxLength);
			beam.SetWidth(Width);
			beam.ChangeColor(Color);
			return gameObject;
		}
	}
}
