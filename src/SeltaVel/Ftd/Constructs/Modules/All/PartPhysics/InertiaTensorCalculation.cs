using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.PartPhysics
{
	/// <summary>
	/// Works out a construct's inertia tensor from its blocks, each taken as a one-metre cube of its item's
	/// weight at its local centre, about the local centre of mass, and hands it to the rigidbody if there is one.
	/// The fast calculation keeps only the diagonal, so the tensor's rotation stays the identity.
	/// </summary>
	public class InertiaTensorCalculation
	{
		private Rigidbody _rigidbody;
		
		public bool RecalculationNeeded { get; set; } = true;
		
		public Vector3 Tensor { get; private set; }
		
		public InertiaTensorCalculation(Rigidbody rigidbody)
		{
			_rigidbody = rigidbody;
		}
		
		public void CalculateIntertialTensorFast(Vector3 localCentreOfMass, List<Block> blocks)
		{
			float xx = 0f;
			float yy = 0f;
			float zz = 0f;
			float totalMass = 0f;
			for (int i = 0; i < blocks.Count; i++)
			{
				Block block = blocks[i];
				if (block == null || block.item == null)
				{
					continue;
				}
				float mass = block.item.Weight;
				Vector3 r = block.CalculateLocalPosition() - localCentreOfMass;
				// A solid cube of side 1 has m/6 about each of its own axes.
				float own = mass / 6f;
				xx += mass * (r.y * r.y + r.z * r.z) + own;
				yy += mass * (r.x * r.x + r.z * r.z) + own;
				zz += mass * (r.x * r.x + r.y * r.y) + own;
				totalMass += mass;
			}
			RecalculationNeeded = false;
			if (totalMass <= 0f)
			{
				return;
			}
			Tensor = new Vector3(xx, yy, zz);
			Reapply();
		}
		
		/// <summary>
		/// Recalculates only when a block was added or removed since the last calculation.
		/// </summary>
		public void RunUpdate(Vector3 localCentreOfMass, List<Block> blocks)
		{
			if (RecalculationNeeded)
			{
				CalculateIntertialTensorFast(localCentreOfMass, blocks);
			}
		}
		
		/// <summary>
		/// Sets the last tensor on the rigidbody again, e.g. after its colliders changed and it worked out its own.
		/// </summary>
		public void Reapply()
		{
			if (_rigidbody == null || Tensor == Vector3.zero)
			{
				return;
			}
			_rigidbody.inertiaTensor = Tensor;
			_rigidbody.inertiaTensorRotation = Quaternion.identity;
		}
		
		public void CleanUp()
		{
			_rigidbody = null;
		}
	}
}
