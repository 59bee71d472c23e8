using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Modding.Types
{
	/// <summary>
	/// A choice of the six faces of a block, in the block's own axes: forwards (+z), back, right
	/// (+x), left, up (+y) and down. All faces are chosen to begin with.
	/// </summary>
	public class DirectionalChoices
	{
		public bool Forwards = true;

		public bool Back = true;

		public bool Left = true;

		public bool Right = true;

		public bool Up = true;

		public bool Down = true;

		public bool IsAll => Forwards && Back && Left && Right && Up && Down;

		public int Count => (Forwards ? 1 : 0) + (Back ? 1 : 0) + (Left ? 1 : 0) + (Right ? 1 : 0) + (Up ? 1 : 0) + (Down ? 1 : 0);

		/// <summary>
		/// Whether the face a direction points out of is chosen. The direction is taken along its
		/// largest component.
		/// </summary>
		public bool Check(Vector3 direction)
		{
			float x = Mathf.Abs(direction.x);
			float y = Mathf.Abs(direction.y);
			float z = Mathf.Abs(direction.z);
			if (x >= y && x >= z)
			{
				return direction.x > 0f ? Right : Left;
			}
			if (y >= z)
			{
				return direction.y > 0f ? Up : Down;
			}
			return direction.z > 0f ? Forwards : Back;
		}

		public bool Check(Vector3i direction)
		{
			return Check(new Vector3(direction.x, direction.y, direction.z));
		}

		/// <summary>
		/// Adds the faces chosen in another set to this one; no set (an item file without the old field) adds none.
		/// </summary>
		public void Union(DirectionalChoices other)
		{
			if (other == null)
			{
				return;
			}
			Forwards |= other.Forwards;
			Back |= other.Back;
			Left |= other.Left;
			Right |= other.Right;
			Up |= other.Up;
			Down |= other.Down;
		}

		public DirectionalChoices Copy()
		{
			return new DirectionalChoices
			{
				Forwards = Forwards,
				Back = Back,
				Left = Left,
				Right = Right,
				Up = Up,
				Down = Down
			};
		}

		/// <summary>
		/// Draws a toggle for each face under a heading; the heading's {0} is the number of faces
		/// chosen.
		/// </summary>
		public void GuiEditor(string heading)
		{
			GUILayout.Label(string.Format(heading, Count));
			Forwards = GUILayout.Toggle(Forwards, "Forwards");
			Back = GUILayout.Toggle(Back, "Back");
			Left = GUILayout.Toggle(Left, "Left");
			Right = GUILayout.Toggle(Right, "Right");
			Up = GUILayout.Toggle(Up, "Up");
			Down = GUILayout.Toggle(Down, "Down");
		}
	}
}
