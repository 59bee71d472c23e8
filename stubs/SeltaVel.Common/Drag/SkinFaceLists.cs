// Replacement for the framework's face lists of a drag calculation, written from the callers of VehicleDragModule._calcs.
using System.Collections.Generic;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Common.Drag
{
	/// <summary>
	/// The positions of the faces of a construct open to the outside, on each of its six sides.
	/// </summary>
	public class SkinFaceLists
	{
		private static readonly List<Vector3i> Empty = new List<Vector3i>();

		public List<Vector3i> Up { get; private set; } = Empty;
		public List<Vector3i> Down { get; private set; } = Empty;
		public List<Vector3i> Left { get; private set; } = Empty;
		public List<Vector3i> Right { get; private set; } = Empty;
		public List<Vector3i> Front { get; private set; } = Empty;
		public List<Vector3i> Back { get; private set; } = Empty;

		public void SetLists(List<Vector3i> up, List<Vector3i> down, List<Vector3i> left, List<Vector3i> right, List<Vector3i> front, List<Vector3i> back)
		{
			Up = up ?? Empty;
			Down = down ?? Empty;
			Left = left ?? Empty;
			Right = right ?? Empty;
			Front = front ?? Empty;
			Back = back ?? Empty;
		}

		/// <summary>
		/// The faces met by the air when moving along an axis (0 for x, 1 for y, 2 for z) in the given direction.
		/// </summary>
		public List<Vector3i> Facing(int axis, bool positive)
		{
			switch (axis)
			{
				case 0:
					return positive ? Right : Left;
				case 1:
					return positive ? Up : Down;
				default:
					return positive ? Front : Back;
			}
		}

		/// <summary>
		/// The middle of a set of faces.
		/// </summary>
		public static Vector3 Centre(List<Vector3i> faces)
		{
			if (faces.Count == 0)
			{
				return Vector3.zero;
			}
			Vector3 sum = Vector3.zero;
			foreach (Vector3i face in faces)
			{
				sum += new Vector3(face.x, face.y, face.z);
			}
			return sum / faces.Count;
		}
	}
}
