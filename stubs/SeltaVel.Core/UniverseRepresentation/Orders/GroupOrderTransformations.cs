// Replacement for the framework's GroupOrderTransformations, written from its callers.
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation.Orders
{
	/// <summary>
	/// Moves a group (several fleets or forces) to one ordered position and rotation while keeping
	/// its formation: the group's centre goes to the ordered position, and every member keeps its
	/// place relative to that centre, turned by the change of heading from the group's heading to
	/// the ordered one. Members are added in order; PRsOut holds their new places in the same order.
	/// </summary>
	public class GroupOrderTransformations
	{
		private readonly List<SimplePositionAndRotation> _in = new List<SimplePositionAndRotation>();

		public List<SimplePositionAndRotation> PRsOut { get; } = new List<SimplePositionAndRotation>();

		/// <summary>
		/// The centre of the members added so far (the mean of their positions).
		/// </summary>
		public Vector3 StartCOM
		{
			get
			{
				if (_in.Count == 0)
				{
					return Vector3.zero;
				}
				Vector3 sum = Vector3.zero;
				foreach (SimplePositionAndRotation pr in _in)
				{
					sum += pr.Position;
				}
				return sum / _in.Count;
			}
		}

		public void Reset()
		{
			_in.Clear();
			PRsOut.Clear();
		}

		public void Add(SimplePositionAndRotation positionAndRotation)
		{
			_in.Add(positionAndRotation);
		}

		/// <summary>
		/// Fills PRsOut with each member's place once the group's centre is at the position and
		/// the group's heading (the level mean of the members' forward directions) is that of
		/// the rotation.
		/// </summary>
		public void DoTransform(Vector3 position, Quaternion rotation)
		{
			PRsOut.Clear();
			Vector3 centre = StartCOM;
			Quaternion turn = Heading(rotation) * Quaternion.Inverse(GroupHeading());
			foreach (SimplePositionAndRotation pr in _in)
			{
				PRsOut.Add(new SimplePositionAndRotation(position + turn * (pr.Position - centre), turn * pr.Rotation));
			}
		}

		private Quaternion GroupHeading()
		{
			Vector3 forward = Vector3.zero;
			foreach (SimplePositionAndRotation pr in _in)
			{
				forward += pr.Rotation * Vector3.forward;
			}
			return Level(forward);
		}

		private static Quaternion Heading(Quaternion rotation)
		{
			return Level(rotation * Vector3.forward);
		}

		/// <summary>
		/// The rotation about the vertical that faces the level part of the direction.
		/// </summary>
		private static Quaternion Level(Vector3 direction)
		{
			direction.y = 0f;
			if (direction.sqrMagnitude < 1E-06f)
			{
				return Quaternion.identity;
			}
			return Quaternion.LookRotation(direction.normalized, Vector3.up);
		}
	}
}
