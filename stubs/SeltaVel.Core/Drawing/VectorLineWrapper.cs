// Replacement for the framework's line drawer behind IVectorLineWrapper. Drawing is a stand-in: nothing is shown; what is drawn is kept until the next reset.
using System;
using System.Collections.Generic;
using SeltaVel.Core.Cameras;
using SeltaVel.Core.Geometry;
using SeltaVel.Ui.Tips;
using UnityEngine;
using Vectrosity;

namespace SeltaVel.Core.Drawing
{
	public class VectorLineWrapper : IVectorLineWrapper
	{
		/// <summary>One thing drawn: its kind, its points and colour.</summary>
		public struct Plot
		{
			public string Kind;
			public Vector3 From;
			public Vector3 To;
			public Color Color;
			public float Width;
		}

		/// <summary>A marker that answers the mouse.</summary>
		public class Feedback
		{
			public string Name;
			public IUiInstruction Instruction;
			public Action OnLeftClick;
			public Action OnRightClick;
			public IToolTip ToolTip;
			public Vector3 Position;
			public Circ Shape;
		}

		public VectorLineWrapper()
		{
		}

		/// <summary>A drawer for the given camera, drawing into the given line.</summary>
		public VectorLineWrapper(ICamTrans camTrans, VectorLine line)
		{
			CamTrans = camTrans;
			Line3D = line;
		}

		public ICamTrans CamTrans { get; }

		public VectorLine Line3D { get; }

		public List<Plot> Plots { get; } = new List<Plot>();

		public List<Feedback> Feedbacks { get; } = new List<Feedback>();

		/// <summary>How many times what was drawn has been shown.</summary>
		public int Renders { get; private set; }

		void Add(string kind, Vector3 from, Vector3 to, Color color, float width)
		{
			Plots.Add(new Plot { Kind = kind, From = from, To = to, Color = color, Width = width });
		}

		public void Line(Vector3 from, Vector3 to, Color color, float width = 1f, bool active = true, bool lighting = false)
		{
			if (active)
			{
				Add("Line", from, to, color, width);
			}
		}

		public void Circle(Vector3 centre, float radius, Color color, Vector3 normal, float width = 1f, int segments = 30)
		{
			Add("Circle", centre, centre + normal.normalized * radius, color, width);
		}

		public void Square(Vector3 centre, float size, Color color, float width)
		{
			Add("Square", centre, centre + Vector3.one * size, color, width);
		}

		public void Box(BoundingBox box, Color color, float width)
		{
			Add("Box", box.Min, box.Max, color, width);
		}

		public void BoxCorners(BoundingBox box, Color color, float width, float cornerFraction)
		{
			Add("BoxCorners", box.Min, box.Max, color, width);
		}

		public void Arrow(Vector3 from, Vector3 to, Color color, float width, bool headAtEnd = true, float headSize = 1f)
		{
			Add("Arrow", from, to, color, width);
		}

		public void Cross(Vector3 centre, Quaternion rotation, float size, Color color, float width)
		{
			Add("Cross", centre, centre + rotation * Vector3.one * size, color, width);
		}

		public void AltitudeStick(Vector3 position, Color color, float width, float footSize, float groundHeight = 0f)
		{
			Add("AltitudeStick", position, new Vector3(position.x, groundHeight, position.z), color, width);
		}

		public void MovingDashedLine(Vector3 from, Vector3 to, Color color, float width, float dashLength, float gapLength, float phase)
		{
			Add("MovingDashedLine", from, to, color, width);
		}

		public void RotationArrows(Vector3 position, Vector3 currentDirection, Vector3 desiredDirection, Color color, float size, float index)
		{
			Add("RotationArrows", position + currentDirection * size, position + desiredDirection * size, color, size);
		}

		public void AddBar(Vector3 position, float radius, float sizeScale, float fraction, Color backColor, Color barColor, float fractionMarker, float heightScale, float height, float widthModifier)
		{
			Add("Bar", position, position + Vector3.right * radius * sizeScale * fraction, barColor, height * heightScale);
		}

		public void AddBarVert(Vector3 position, float radius, float sizeScale, float fraction, Color backColor, Color barColor, float fractionMarker, float heightScale, float height, float widthModifier)
		{
			Add("BarVert", position, position + Vector3.up * radius * sizeScale * fraction, barColor, height * heightScale);
		}

		public void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Vector3 scale)
		{
			Add("Mesh", position, position + scale, Color.white, 0f);
		}

		public void AddUiFeedbackForShape(Circ circle)
		{
			Feedbacks.Add(new Feedback { Shape = circle, Position = circle.P });
		}

		public void AddUiFeedbackForTheLastPlot(IUiInstruction instruction)
		{
			Vector3 position = Plots.Count > 0 ? Plots[Plots.Count - 1].From : Vector3.zero;
			Feedbacks.Add(new Feedback { Instruction = instruction, Position = position });
		}

		public void AddUiFeedbackForTheLastPlot(IUiInstruction instruction, Vector3 position)
		{
			Feedbacks.Add(new Feedback { Instruction = instruction, Position = position });
		}

		public void AddUiFeedbackForTheLastPlot(string name, Texture2D icon = null, Action onLeftClick = null, Action onRightClick = null, IToolTip toolTip = null, Vector3 position = default(Vector3))
		{
			Feedbacks.Add(new Feedback { Name = name, OnLeftClick = onLeftClick, OnRightClick = onRightClick, ToolTip = toolTip, Position = position });
		}

		public void Reset()
		{
			Plots.Clear();
			Feedbacks.Clear();
		}

		public void Render()
		{
			Renders++;
		}
	}
}
