// Replacement for the framework's LineRendererMaker (makes a game object with a line renderer at a place, drawn with a material), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Help
{
	public class LineRendererMaker
	{
		readonly Vector3 _position;
		readonly Quaternion _rotation;

		public LineRendererMaker(Vector3 position, Quaternion rotation)
		{
			_position = position;
			_rotation = rotation;
		}

		public Material MaterialToUse { get; set; }

		/// <summary>A new object at the place with a line renderer (two points, world space) drawn with the material.</summary>
		public LineRenderer MakeLineRenderer()
		{
			GameObject holder = new GameObject("Line renderer");
			holder.transform.position = _position;
			holder.transform.rotation = _rotation;
			LineRenderer line = holder.AddComponent<LineRenderer>();
			line.useWorldSpace = true;
			line.positionCount = 2;
			if (MaterialToUse != null)
			{
				line.sharedMaterial = MaterialToUse;
			}
			return line;
		}
	}
}
