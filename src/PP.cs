/*
 * Mutable pair of two Vector3 positions, set through the constructor.
 */
using UnityEngine;

public class PP
{
	public PP(Vector3 position1, Vector3 position2)
	{
		this.position1 = position1;
		this.position2 = position2;
	}

	public Vector3 position1;

	public Vector3 position2;
}
