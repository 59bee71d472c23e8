using SeltaVel.Core.Types;
using UnityEngine;

public class Formation
{
	public enumFormation eFormation { get; set; }

	// each formation has 3 considerations that can be changed by weighting, these are useful for UI and ai calcs

	// front arg
	public bool FirstArgUsed { get; set; }

	public string FirstArgName { get; set; }

	public float FirstArg { get; set; }

	public float FirstArgMin { get; set; }

	public float FirstArgMax { get; set; }

	public float FirstArgDelta { get; set; }

	// mid arg
	public bool SecondArgUsed { get; set; }

	public string SecondArgName { get; set; }

	public float SecondArg { get; set; }

	public float SecondArgMin { get; set; }

	public float SecondArgMax { get; set; }

	public float SecondArgDelta { get; set; }

	// back arg
	public bool ThirdArgUsed { get; set; }

	public string ThirdArgName { get; set; }

	public float ThirdArg { get; set; }

	public float ThirdArgMin { get; set; }

	public float ThirdArgMax { get; set; }

	public float ThirdArgDelta { get; set; }

	private PR[] positionsAndRotation = null;
	private PR[] alignedPositionsAndRotations = null;

	// we should always have the core array, e.g. a spherical formation will have a bunch of square vector and rotations in relation to the ship...
	public Formation(PR[] newPositionsAndRotations)
	{
		// The given array is stored, not copied, so later changes to it show up in local positions
		// and in the next Align.
		positionsAndRotation = newPositionsAndRotations;
	}

	public void Align(Vector3d universePosition, Quaternion worldRotation)
	{
		var number = positionsAndRotation.Length;
		// New PR objects are made for each slot so the rotate and move below never change the
		// stored local offsets.
		alignedPositionsAndRotations = new PR[number];
		for (int i = 0; i < number; i++)
		{
			alignedPositionsAndRotations[i] = new PR(positionsAndRotation[i].UniversePosition, positionsAndRotation[i].Rotation);
		}

		foreach (var pr in alignedPositionsAndRotations)
		{
			// multiply to turn this formation to face the same way as our rotation
			pr.UniversePosition = new Vector3d(worldRotation * pr.UniversePosition.ToSingle());

			// rotate
			pr.Rotation = worldRotation * pr.Rotation;

			// translate based on universal position
			pr.UniversePosition = pr.UniversePosition + universePosition;
		}
	}

	public Vector3 GetLocalPosition(int index)
	{
		return positionsAndRotation[index].UniversePosition.ToSingle();
	}

	public Quaternion GetRotation(int index)
	{
		return positionsAndRotation[index].Rotation;
	}

	/// <summary>
	/// Only valid after Align has been called; before that the aligned array is null.
	/// </summary>
	public Vector3d GetAlignedPosition(int index)
	{
		return alignedPositionsAndRotations[index].UniversePosition;
	}

	public Quaternion GetAlignedRotation(int index)
	{
		return alignedPositionsAndRotations[index].Rotation;
	}

	/// <summary>
	/// One slot of a formation: an offset and a rotation, local to the formation before Align and
	/// in universe space after it.
	/// </summary>
	public class PR
	{
		public Vector3d UniversePosition;
		public Quaternion Rotation;

		public PR(Vector3d universePosition, Quaternion rotation)
		{
			UniversePosition = universePosition;
			Rotation = rotation;
		}
	}

}
