// Replacement for the framework's IVectorLineWrapper (draws lines and shapes for one frame), written from its callers.
using System;
using SeltaVel.Core.Geometry;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Core.Drawing
{
	public interface IVectorLineWrapper
	{
		void Line(Vector3 from, Vector3 to, Color color, float width = 1f, bool active = true, bool lighting = false);

		void Circle(Vector3 centre, float radius, Color color, Vector3 normal, float width = 1f, int segments = 30);

		void Square(Vector3 centre, float size, Color color, float width);

		void Box(BoundingBox box, Color color, float width);

		void BoxCorners(BoundingBox box, Color color, float width, float cornerFraction);

		void Arrow(Vector3 from, Vector3 to, Color color, float width, bool headAtEnd = true, float headSize = 1f);

		void Cross(Vector3 centre, Quaternion rotation, float size, Color color, float width);

		void AltitudeStick(Vector3 position, Color color, float width, float footSize, float groundHeight = 0f);

		void MovingDashedLine(Vector3 from, Vector3 to, Color color, float width, float dashLength, float gapLength, float phase);

		void RotationArrows(Vector3 position, Vector3 currentDirection, Vector3 desiredDirection, Color color, float size, float index);

		/// <summary>A horizontal bar showing a fraction (health, material...) above a point.</summary>
		void AddBar(Vector3 position, float radius, float sizeScale, float fraction, Color backColor, Color barColor, float fractionMarker, float heightScale, float height, float widthModifier);

		/// <summary>A vertical bar showing a fraction beside a point.</summary>
		void AddBarVert(Vector3 position, float radius, float sizeScale, float fraction, Color backColor, Color barColor, float fractionMarker, float heightScale, float height, float widthModifier);

		void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Vector3 scale);

		/// <summary>Makes the last thing drawn respond to the mouse as the instruction says.</summary>
		void AddUiFeedbackForTheLastPlot(IUiInstruction instruction);

		void AddUiFeedbackForTheLastPlot(IUiInstruction instruction, Vector3 position);

		void AddUiFeedbackForTheLastPlot(string name, Texture2D icon = null, Action onLeftClick = null, Action onRightClick = null, IToolTip toolTip = null, Vector3 position = default(Vector3));

		/// <summary>Makes the circle respond to the mouse (its tip shown when the mouse is inside it).</summary>
		void AddUiFeedbackForShape(Circ circle);

		/// <summary>Forgets everything drawn.</summary>
		void Reset();

		/// <summary>Shows everything drawn since the last reset.</summary>
		void Render();
	}
}
