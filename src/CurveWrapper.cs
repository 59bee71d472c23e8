using System.Collections.Generic;
using SeltaVel.Core.Geometry;
using UnityEngine;

/// <summary>
/// The curved beam of a melee lens: a cubic Bezier curve, in the construct's local space, from
/// this lens to the target lens. Each end's control point is moved from its lens along that lens's
/// own axes (range forwards, lateral shift to the right, vertical shift up). The curve is handed
/// to the effect to draw and walked segment by segment for hits.
/// </summary>
public class CurveWrapper
{
	// Placeholder chosen here: number of points the curve is laid out in.
	private const int PointCount = 40;

	private readonly IAllConstructGameObject _constructObject;

	private readonly Vector3 _startLocalPosition;

	private readonly Quaternion _startLocalRotation;

	private readonly ParticleCannonMeleeEffect _effect;

	private Vector3[] _points = new Vector3[0];

	public bool Ready { get; private set; }

	public float CurveLength { get; private set; }

	/// <summary>
	/// Bounds of the curve in the construct's local space.
	/// </summary>
	public AABB BoundingBox { get; private set; }

	public CurveWrapper(IAllConstructGameObject constructObject, Vector3 startLocalPosition, Quaternion startLocalRotation, ParticleCannonMeleeEffect effect)
	{
		_constructObject = constructObject;
		_startLocalPosition = startLocalPosition;
		_startLocalRotation = startLocalRotation;
		_effect = effect;
	}

	public void CreateBeizer(Vector3 endLocalPosition, Quaternion endLocalRotation, float range, float lateralShift, float verticalShift, float range2, float lateralShift2, float verticalShift2)
	{
		Vector3 p0 = _startLocalPosition;
		Vector3 p1 = _startLocalPosition + _startLocalRotation * new Vector3(lateralShift, verticalShift, range);
		Vector3 p2 = endLocalPosition + endLocalRotation * new Vector3(lateralShift2, verticalShift2, range2);
		Vector3 p3 = endLocalPosition;
		_points = new Vector3[PointCount];
		float length = 0f;
		for (int i = 0; i < PointCount; i++)
		{
			float t = (float)i / (PointCount - 1);
			float u = 1f - t;
			_points[i] = u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
			if (i > 0)
			{
				length += (_points[i] - _points[i - 1]).magnitude;
			}
		}
		CurveLength = length;
		BoundingBox = AABB.BuildFromVector3List(_points);
		_effect.UpdateRenderPoints(_points);
		Ready = true;
	}

	public void Clear()
	{
		Ready = false;
		_points = new Vector3[0];
		CurveLength = 0f;
		_effect.Clear();
	}

	/// <summary>
	/// The curve's segments in world space, from this lens to the target.
	/// </summary>
	public IEnumerable<LineSegment> EnumerateGlobalPoints()
	{
		for (int i = 1; i < _points.Length; i++)
		{
			yield return new LineSegment(_constructObject.SafeLocalToGlobal(_points[i - 1]), _constructObject.SafeLocalToGlobal(_points[i]));
		}
	}
}
