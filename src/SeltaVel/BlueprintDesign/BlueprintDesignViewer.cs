/*
 * Draws a blueprint as a particle cloud with one particle per block point. Awake caches the
 * particle system and renderer on the same object. CreateView then walks the blueprint tree
 * through ViewRecursive, which places each point after applying the accumulated sub-blueprint
 * rotation and offset, then centering and scaling. CreateView returns the scale and outputs the
 * center, so highlight layers can map blocks into the same space.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Ui.ObjViewer;
using UnityEngine;

namespace SeltaVel.BlueprintDesign
{
	public class BlueprintDesignViewer : MonoBehaviour
	{
		private void Awake()
		{
			this.m_AllDesignPS = base.gameObject.GetComponent<ParticleSystem>();
			ParticleSystem.MainModule main = this.m_AllDesignPS.main;
			// A lifetime of 360000 seconds (100 hours) keeps emitted particles alive instead of
			// letting them die off.
			main.startLifetime = 360000f;
			this.m_HighlightedBlockPSRenderer = base.gameObject.GetComponent<ParticleSystemRenderer>();
			// Order 1 draws the design beneath the highlight layers, which use sorting orders of 2
			// and above.
			this.m_HighlightedBlockPSRenderer.sortingOrder = 1;
		}

		/// <summary>
		/// Resets the object to its parent's origin before filling particles, so the returned scale
		/// and center match what the highlight layers assume.
		/// </summary>
		public float CreateView(Blueprint BP, out Vector3 Center)
		{
			base.transform.localPosition = Vector3.zero;
			base.transform.localRotation = Quaternion.identity;
			this.m_NbBlocks = BP.CalculateTotalBlockCount();
			int particleCount = this.m_NbBlocks;
			// Particles are emitted and the buffer reallocated only when the block count changes;
			// otherwise the existing buffer is reused and overwritten in place.
			if (this.m_DesignParticlesArray == null || this.m_DesignParticlesArray.Length != this.m_NbBlocks)
			{
				this.m_AllDesignPS.Emit(this.m_NbBlocks);
				this.m_DesignParticlesArray = new ParticleSystem.Particle[this.m_NbBlocks];
				particleCount = this.m_AllDesignPS.GetParticles(this.m_DesignParticlesArray);
			}
			Vector3 size = BP.MaxCords - BP.MinCords;
			// Subtracting (0,-5,0) raises the center by 5 on y. For example, bounds (0,0,0) to
			// (10,4,2) give center (5,7,1), so the design sits 5 units lower once it is offset by
			// -Center.
			Center = (BP.MaxCords + BP.MinCords) / 2f - new Vector3(0f, -5f, 0f);
			// Largest extent is scaled to 3.5 units, e.g. a 70-long design gives 0.05. A zero-size
			// design is treated as one block long.
			this.m_DistanceCoef = 1f / Mathf.Max(Vectors.Max(size), 1f) * 3.5f;
			int particleIndex = 0;
			this.ViewRecursive(BP, this.m_DesignParticlesArray, ref particleIndex, this.m_DistanceCoef, -Center, Quaternion.identity);
			this.m_AllDesignPS.SetParticles(this.m_DesignParticlesArray, particleCount);
			return this.m_DistanceCoef;
		}

		/// <summary>
		/// The index is passed by ref, so points of nested sub-blueprints fill the array right
		/// after their parent's. A child's offset is its local position rotated by the parent's
		/// rotation plus the parent's offset, and rotations compose parent first.
		/// </summary>
		private void ViewRecursive(Blueprint BP, ParticleSystem.Particle[] ParticlesArray, ref int ParticleIndex, float ZoomFactor, Vector3 RelativePosition, Quaternion RelativeRotation)
		{
			foreach (Vector3 point in BP.BLP)
			{
				ParticlesArray[ParticleIndex].startColor = this.m_BlockColor;
				ParticlesArray[ParticleIndex++].position = (RelativeRotation * point + RelativePosition) * ZoomFactor;
			}
			foreach (Blueprint blueprint in BP.SCs)
			{
				this.ViewRecursive(blueprint, ParticlesArray, ref ParticleIndex, ZoomFactor, RelativeRotation * blueprint.LocalPosition + RelativePosition, RelativeRotation * blueprint.LocalRotation);
			}
		}

		private readonly Color m_BlockColor = new Color(1f, 1f, 1f, 1f);

		private ParticleSystem m_AllDesignPS;

		private ParticleSystemRenderer m_HighlightedBlockPSRenderer;

		private ParticleSystem.Particle[] m_DesignParticlesArray;

		private float m_DistanceCoef = 0f;

		private int m_NbBlocks = 0;
	}
}
