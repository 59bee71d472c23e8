// Stand-in for the engine's LineRenderer, written from its callers: keeps its points and widths, draws nothing.
using System;

namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		private Vector3[] m_Positions = new Vector3[0];
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public float widthMultiplier { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public bool useWorldSpace { get; set; } = true;
		public bool loop { get; set; }
		public int numCapVertices { get; set; }
		public int numCornerVertices { get; set; }
		public LineAlignment alignment { get; set; }
		public AnimationCurve widthCurve { get; set; }

		public int positionCount
		{
			get
			{
				return m_Positions.Length;
			}
			set
			{
				System.Array.Resize(ref m_Positions, System.Math.Max(0, value));
			}
		}

		public int numPositions
		{
			get
			{
				return positionCount;
			}
			set
			{
				positionCount = value;
			}
		}

		public void SetVertexCount(int count)
		{
			positionCount = count;
		}

		public void SetPosition(int index, Vector3 position)
		{
			m_Positions[index] = position;
		}

		public Vector3 GetPosition(int index)
		{
			return m_Positions[index];
		}

		/// <summary>
		/// The array replaces the stored points, so positionCount becomes its length; Unity keeps
		/// positionCount and sets only that many points.
		/// </summary>
		public void SetPositions(Vector3[] positions)
		{
			m_Positions = (Vector3[])positions.Clone();
		}

		public int GetPositions(Vector3[] positions)
		{
			int n = System.Math.Min(positions.Length, m_Positions.Length);
			System.Array.Copy(m_Positions, positions, n);
			return n;
		}

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}

		public void SetColors(Color start, Color end)
		{
			startColor = start;
			endColor = end;
		}
	}
}
