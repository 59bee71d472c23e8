using SeltaVel.Core.Constants;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Help;
using UnityEngine;

public struct DetectionFieldOfRegard
{
	public DetectionType DetectionType { get; set; }

	public DetectionFieldOfRegardType Type { get; set; }

	public float HorizontalFieldAngle { get; set; }

	public float VerticalFieldAngle { get; set; }

	public Vector3 P;

	public Quaternion R;

	/// <summary>
	/// Both field angles start at zero; callers set them through the initialiser, or a square
	/// projection only passes a target straight ahead.
	/// </summary>
	public DetectionFieldOfRegard(Vector3 p, Quaternion r, DetectionType detectionType, DetectionFieldOfRegardType fovType)
	{
		P = p;
		R = r;
		DetectionType = detectionType;
		HorizontalFieldAngle = 0f;
		VerticalFieldAngle = 0f;
		Type = fovType;
	}

	public bool IsInFieldOfView(Vector3 targetP)
	{
		if (Type == DetectionFieldOfRegardType.SquareProjection)
		{
			// Angles come from the target's position in this sensor's local frame, wrapped to
			// -180..180 so that left and right or up and down compare symmetrically against half
			// the field.
			Vector3 direction = targetP.GlobalToLocal(P, R);
			Quaternion quaternion = Quaternion.LookRotation(direction);
			float num = quaternion.eulerAngles.y;
			float num2 = quaternion.eulerAngles.x;
			num = Angles.FixRot180To180(num);
			num2 = Angles.FixRot180To180(num2);
			return num <= HorizontalFieldAngle / 2f && num >= (0f - HorizontalFieldAngle) / 2f && num2 <= VerticalFieldAngle / 2f && num2 >= (0f - VerticalFieldAngle) / 2f;
		}
		if (Type == DetectionFieldOfRegardType.CircularProjection)
		{
			// Here the horizontal angle is a half-angle: the cone spans twice this value.
			return Vector3.Angle(targetP - P, R * Vector3.forward) <= HorizontalFieldAngle;
		}
		if (Type == DetectionFieldOfRegardType.Spherical)
		{
			return true;
		}
		// Unknown types count as always in view.
		return true;
	}

	public void DrawIt(IVectorLineWrapper VL, float rangeFactor)
	{
		int width = DetectionConstants.GetWidth(DetectionType);
		Color color = DetectionConstants.GetColor(DetectionType);
		// Drawn length is 50 times the range factor, e.g. factor 2 draws 100 units out.
		float num = 50f * rangeFactor;
		if (Type == DetectionFieldOfRegardType.SquareProjection)
		{
			Vector3 vector = P + R * Quaternion.Euler((0f - VerticalFieldAngle) / 2f, (0f - HorizontalFieldAngle) / 2f, 0f) * Vector3.forward * num;
			Vector3 vector2 = P + R * Quaternion.Euler(VerticalFieldAngle / 2f, HorizontalFieldAngle / 2f, 0f) * Vector3.forward * num;
			Vector3 end = P + R * Quaternion.Euler((0f - VerticalFieldAngle) / 2f, HorizontalFieldAngle / 2f, 0f) * Vector3.forward * num;
			Vector3 vector3 = P + R * Quaternion.Euler(VerticalFieldAngle / 2f, (0f - HorizontalFieldAngle) / 2f, 0f) * Vector3.forward * num;
			VL.Line(P, vector, color, width);
			VL.Line(P, vector2, color, width);
			VL.Line(P, vector3, color, width);
			VL.Line(P, end, color, width);
			VL.Line(vector, end, color);
			VL.Line(end, vector2, color);
			VL.Line(vector2, vector3, color);
			VL.Line(vector3, vector, color);
		}
		else if (Type == DetectionFieldOfRegardType.Spherical)
		{
			// Pulses the sphere radius between zero and full over time, since sine + 1 runs 0..2
			// and is halved.
			float num2 = 0.5f * (Mathf.Sin(Time.time) + 1f);
			VL.Circle(P, num2 * num, color, R * Vector3.up, width);
			VL.Circle(P, num2 * num, color, R * Vector3.forward, width);
			VL.Circle(P, num2 * num, color, R * Vector3.right, width);
			VL.Line(P, P + R * Vector3.up * (num * num2), color, width);
		}
	}
}
