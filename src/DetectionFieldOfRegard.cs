/*
 * A value type describing where a detector can look, made of a position P, a rotation R and a
 * shape. It is used both to test whether a world point falls inside that region and to draw its
 * outline. The constructor leaves both angles at zero, so callers set HorizontalFieldAngle and
 * VerticalFieldAngle in an initializer, as the rangefinder does.
 */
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
			// The target is moved into the detector's local frame, and yaw and pitch are wrapped
			// to -180..180, so a 90 degree field accepts -45..45 on each axis.
			Vector3 direction = targetP.GlobalToLocal(P, R);
			Quaternion lookRotation = Quaternion.LookRotation(direction);
			float yaw = lookRotation.eulerAngles.y;
			float pitch = lookRotation.eulerAngles.x;
			yaw = Angles.FixRot180To180(yaw);
			pitch = Angles.FixRot180To180(pitch);
			return yaw <= HorizontalFieldAngle / 2f && yaw >= (0f - HorizontalFieldAngle) / 2f && pitch <= VerticalFieldAngle / 2f && pitch >= (0f - VerticalFieldAngle) / 2f;
		}
		if (Type == DetectionFieldOfRegardType.CircularProjection)
		{
			// Here HorizontalFieldAngle is the half-angle of a cone rather than a full width: a
			// value of 30 accepts points within 30 degrees of forward.
			return Vector3.Angle(targetP - P, R * Vector3.forward) <= HorizontalFieldAngle;
		}
		// Spherical and any other type accept every point.
		if (Type == DetectionFieldOfRegardType.Spherical)
		{
			return true;
		}
		return true;
	}

	public void DrawIt(IVectorLineWrapper VL, float rangeFactor)
	{
		int width = DetectionConstants.GetWidth(DetectionType);
		Color color = DetectionConstants.GetColor(DetectionType);
		// Outline lines are 50 units long for each unit of rangeFactor.
		float length = 50f * rangeFactor;
		if (Type == DetectionFieldOfRegardType.SquareProjection)
		{
			// The four corners lie at plus and minus half the field angles, matching the limits
			// tested in IsInFieldOfView.
			Vector3 upperLeft = P + R * Quaternion.Euler((0f - VerticalFieldAngle) / 2f, (0f - HorizontalFieldAngle) / 2f, 0f) * Vector3.forward * length;
			Vector3 lowerRight = P + R * Quaternion.Euler(VerticalFieldAngle / 2f, HorizontalFieldAngle / 2f, 0f) * Vector3.forward * length;
			Vector3 end = P + R * Quaternion.Euler((0f - VerticalFieldAngle) / 2f, HorizontalFieldAngle / 2f, 0f) * Vector3.forward * length;
			Vector3 lowerLeft = P + R * Quaternion.Euler(VerticalFieldAngle / 2f, (0f - HorizontalFieldAngle) / 2f, 0f) * Vector3.forward * length;
			VL.Line(P, upperLeft, color, width);
			VL.Line(P, lowerRight, color, width);
			VL.Line(P, lowerLeft, color, width);
			VL.Line(P, end, color, width);
			// The rim edges use the default width, while the rays from P use the detection type's
			// width.
			VL.Line(upperLeft, end, color);
			VL.Line(end, lowerRight, color);
			VL.Line(lowerRight, lowerLeft, color);
			VL.Line(lowerLeft, upperLeft, color);
		}
		else if (Type == DetectionFieldOfRegardType.Spherical)
		{
			// The pulse swings between 0 and 1 over time, so the spherical circles grow and
			// shrink; other types draw nothing.
			float pulse = 0.5f * (Mathf.Sin(Time.time) + 1f);
			VL.Circle(P, pulse * length, color, R * Vector3.up, width);
			VL.Circle(P, pulse * length, color, R * Vector3.forward, width);
			VL.Circle(P, pulse * length, color, R * Vector3.right, width);
			VL.Line(P, P + R * Vector3.up * (length * pulse), color, width);
		}
	}
}
