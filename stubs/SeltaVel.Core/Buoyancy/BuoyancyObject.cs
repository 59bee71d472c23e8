// Replacement for the framework's BuoyancyObject (a block as buoyancy sees it: where it is, its volume and whether it is alive), written from its callers.
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Buoyancy
{
	public class BuoyancyObject
	{
		public Vector3i LocalPosition { get; set; }

		public Quaternion LocalRotation { get; set; } = Quaternion.identity;

		/// <summary>The centre of the block's shape from its position, before its rotation.</summary>
		public Vector3 OurLocalCentre { get; set; }

		/// <summary>True for blocks of more than one cell.</summary>
		public bool OddShape { get; set; }

		/// <summary>The volume (cubic metres) that displaces water.</summary>
		public float Volume { get; set; }

		public bool IsAlive { get; set; }

		/// <summary>The block this stands for.</summary>
		public object Identifier { get; set; }

		/// <summary>The block's centre in the construct's space.</summary>
		public Vector3 LocalCentre => (Vector3)LocalPosition + LocalRotation * OurLocalCentre;

		public void CleanUp()
		{
			Identifier = null;
			IsAlive = false;
		}
	}
}
