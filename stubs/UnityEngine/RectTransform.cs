// Stand-in for the engine's RectTransform, written from its callers: keeps its anchors, pivot and size and works out its rect; lays out nothing.
using System;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		public Vector2 anchoredPosition { get; set; }

		public Vector3 anchoredPosition3D
		{
			get
			{
				return new Vector3(anchoredPosition.x, anchoredPosition.y, localPosition.z);
			}
			set
			{
				anchoredPosition = new Vector2(value.x, value.y);
				Vector3 p = localPosition;
				p.z = value.z;
				localPosition = p;
			}
		}

		public Rect rect
		{
			get
			{
				// The rect comes from sizeDelta and pivot alone, with anchors and parent size
				// ignored, unlike Unity, which adds the parent's size across the anchors; the two
				// agree only when the anchors meet.
				return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
			}
		}

		public Vector2 offsetMin
		{
			get
			{
				return anchoredPosition - Vector2.Scale(sizeDelta, pivot);
			}
			set
			{
				Vector2 offset = value - offsetMin;
				sizeDelta -= offset;
				anchoredPosition += Vector2.Scale(offset, Vector2.one - pivot);
			}
		}

		public Vector2 offsetMax
		{
			get
			{
				return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
			}
			set
			{
				Vector2 offset = value - offsetMax;
				sizeDelta += offset;
				anchoredPosition += Vector2.Scale(offset, pivot);
			}
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			Vector2 s = sizeDelta;
			// Sets sizeDelta straight to the size, which gives that size only while the anchors
			// coincide.
			s[(int)axis] = size;
			sizeDelta = s;
		}

		public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
		{
			// Only the size is set: the inset is ignored and neither anchors nor position move,
			// unlike Unity.
			int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
			SetSizeWithCurrentAnchors((Axis)axis, size);
		}

		public void GetLocalCorners(Vector3[] fourCornersArray)
		{
			Rect r = rect;
			fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
			fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
			fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
			fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
		}

		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			GetLocalCorners(fourCornersArray);
			for (int i = 0; i < 4; i++)
			{
				fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
			}
		}

		public enum Axis
		{
			Horizontal = 0, Vertical = 1
		}

		public enum Edge
		{
			Left = 0, Right = 1, Top = 2, Bottom = 3
		}
	}
}
