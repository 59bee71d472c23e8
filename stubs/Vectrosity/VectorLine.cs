// Stand-in for Vectrosity's VectorLine, written from its callers: it keeps the line's points and
// settings and draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
	/// <summary>
	/// A line drawn through a list of points. It holds its points, colours and settings; drawing
	/// does nothing here.
	/// </summary>
	public class VectorLine
	{
		public VectorLine(string name, List<Vector3> points, Texture texture, float width, LineType lineType = LineType.Discrete, Joins joins = Joins.None)
		{
			this.name = name;
			points3 = points ?? new List<Vector3>();
			this.texture = texture;
			lineWidth = width;
			this.lineType = lineType;
			this.joins = joins;
			active = true;
			drawEnd = points3.Count - 1;
		}

		public string name;

		public List<Vector3> points3;

		public Texture texture;

		public Material material;

		public float lineWidth;

		public LineType lineType;

		public Joins joins;

		public bool active;

		public int drawStart;

		public int drawEnd;

		public bool is3D;

		public Color color = Color.white;

		public List<Color32> colors = new List<Color32>();

		public void SetColor(Color newColor)
		{
			color = newColor;
			colors.Clear();
		}

		public void SetColors(List<Color32> lineColors)
		{
			colors = new List<Color32>(lineColors);
		}

		public void Resize(int newCount)
		{
			if (newCount < points3.Count)
			{
				points3.RemoveRange(newCount, points3.Count - newCount);
			}
			while (points3.Count < newCount)
			{
				points3.Add(default(Vector3));
			}
			drawEnd = newCount - 1;
		}

		public void Draw()
		{
		}

		public void Draw3D()
		{
			is3D = true;
		}
	}
}
