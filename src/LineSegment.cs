using UnityEngine;

/// <summary>
/// A straight piece of a line, from P1 to P2.
/// </summary>
public struct LineSegment
{
	public Vector3 P1;

	public Vector3 P2;

	public LineSegment(Vector3 p1, Vector3 p2)
	{
		P1 = p1;
		P2 = p2;
	}
}
