// Replacement for the framework's Quats (the 24 block rotations and their index numbers), written from its callers.
// The order of the table is this replacement's own (the framework's order is not known from the callers), so
// indices saved by the original game may name other rotations here.
using UnityEngine;

namespace SeltaVel.Core.Widgets
{
	public static class Quats
	{
		static readonly Quaternion[] Rotations = BuildRotations();

		/// <summary>
		/// Index 0 is no rotation. Each run of four faces one way (+z, +x, -z, -x, +y, -y, in that order) and turns
		/// about that way by 0, 90, 180 and 270 degrees.
		/// </summary>
		static Quaternion[] BuildRotations()
		{
			Quaternion[] facings =
			{
				Quaternion.identity,
				Quaternion.Euler(0f, 90f, 0f),
				Quaternion.Euler(0f, 180f, 0f),
				Quaternion.Euler(0f, 270f, 0f),
				Quaternion.Euler(-90f, 0f, 0f),
				Quaternion.Euler(90f, 0f, 0f)
			};
			Quaternion[] rotations = new Quaternion[24];
			for (int facing = 0; facing < 6; facing++)
			{
				for (int turn = 0; turn < 4; turn++)
				{
					rotations[facing * 4 + turn] = facings[facing] * Quaternion.Euler(0f, 0f, turn * 90f);
				}
			}
			return rotations;
		}

		/// <summary>The rotation of the index (taken modulo 24).</summary>
		public static Quaternion IndexToQuaternion(int index)
		{
			index %= Rotations.Length;
			if (index < 0)
			{
				index += Rotations.Length;
			}
			return Rotations[index];
		}

		/// <summary>The index of the block rotation nearest to the rotation.</summary>
		public static int QuaternionToIndex(this Quaternion rotation)
		{
			int best = 0;
			float bestDot = -1f;
			for (int i = 0; i < Rotations.Length; i++)
			{
				float dot = Mathf.Abs(Quaternion.Dot(Rotations[i], rotation));
				if (dot > bestDot)
				{
					bestDot = dot;
					best = i;
				}
			}
			return best;
		}
	}
}
