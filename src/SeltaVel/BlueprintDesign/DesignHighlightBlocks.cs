/*
 * Marks a whole set of blocks in the design view with enlarged particles of one colour, sharing
 * the centered, scaled space of BlueprintDesignViewer. Awake caches the particle system and
 * renderer. Init stores scale, center, colour and sorting order without emitting anything.
 * HighlightBlocks sizes the particle set to the collection, converts each block into
 * main-construct coordinates and writes all particles at once. Passing null or an empty collection
 * clears the layer.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Ui.ObjViewer;
using UnityEngine;

namespace SeltaVel.BlueprintDesign
{
	public class DesignHighlightBlocks : MonoBehaviour
	{
		private void Awake()
		{
			this.m_HighlightedBlockPS = base.gameObject.GetComponent<ParticleSystem>();
			ParticleSystem.MainModule main = this.m_HighlightedBlockPS.main;
			main.startLifetime = 360000f;
			this.m_HighlightedBlockPSRenderer = base.gameObject.GetComponent<ParticleSystemRenderer>();
			// Order 2 is only a default; Init replaces it.
			this.m_HighlightedBlockPSRenderer.sortingOrder = 2;
		}

		public void Init(float DistanceCoef, Vector3 Center)
		{
			this.Init(DistanceCoef, Center, this.DEFAULT_HIGHLIGHTED_COLOR, DEFAULT_SORTING_ORDER);
		}

		public void Init(float DistanceCoef, Vector3 Center, Color HighLightColor, int SortingOrder)
		{
			this.m_DistanceCoef = DistanceCoef;
			this.m_Center = Center;
			this.m_HighlightedColor = HighLightColor;
			this.m_HighlightedBlockPSRenderer.sortingOrder = SortingOrder;
			base.transform.localPosition = Vector3.zero;
			base.transform.localRotation = Quaternion.identity;
		}

		public void HighlightBlocks(ICollection<Block> BlocksToHighlight)
		{
			if (BlocksToHighlight == null || BlocksToHighlight.Count == 0)
			{
				// Dropping the buffer forces the next non-empty call to re-emit.
				this.m_HighlightedBlockPS.Clear();
				this.m_HighlightedParticlesArray = null;
				return;
			}
			// Particles are re-emitted only when the count changes. For example, 3 blocks after 3
			// reuses them, while 4 after 3 clears and emits 4.
			if (this.m_HighlightedParticlesArray == null || BlocksToHighlight.Count != this.m_HighlightedParticlesArray.Length)
			{
				this.m_HighlightedParticlesArray = new ParticleSystem.Particle[BlocksToHighlight.Count];
				this.m_HighlightedBlockPS.Clear();
				this.m_HighlightedBlockPS.Emit(BlocksToHighlight.Count);
				this.m_HighlightedBlockPS.GetParticles(this.m_HighlightedParticlesArray);
				// Standard size is read once from the first emitted particle; -1 means unread.
				if (this.m_ParticleStandardSize < 0f)
				{
					this.m_ParticleStandardSize = this.m_HighlightedParticlesArray[0].startSize;
				}
			}
			int particleIndex = 0;
			using (IEnumerator<Block> enumerator = BlocksToHighlight.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Block block = enumerator.Current;
					Vector3 position = block.LocalPosition;
					if (block.IsOnSubConstructable)
					{
						ISubConstructBlock subConstruct = block.GetSubConstruct();
						// Same chain walk as DesignHighlightBlock: each spawned rotation and
						// position is applied until the main construct is reached.
						while (subConstruct != null && !subConstruct.IsMain)
						{
							position = subConstruct.SpawnedLocalRotation * position + subConstruct.SpawnedLocalPosition;
							subConstruct = (subConstruct.Parent as ISubConstructBlock);
						}
					}
					// For example, center (5,7,1) and coefficient 0.05 map a block at (25,7,1) to
					// (1,0,0).
					this.m_HighlightedParticlesArray[particleIndex].position = (position - this.m_Center) * this.m_DistanceCoef;
					this.m_HighlightedParticlesArray[particleIndex].startColor = this.m_HighlightedColor;
					this.m_HighlightedParticlesArray[particleIndex].startSize = this.m_ParticleStandardSize * 3f;
					particleIndex++;
				}
			}
			// The buffer length equals the collection count, so every entry was just written.
			this.m_HighlightedBlockPS.SetParticles(this.m_HighlightedParticlesArray, this.m_HighlightedParticlesArray.Length);
		}

		private readonly Color DEFAULT_HIGHLIGHTED_COLOR = new Color(0.32f, 0.94f, 0.91f, 1f);

		private Color m_HighlightedColor = new Color(0.32f, 0.94f, 0.91f, 1f);

		private float m_ParticleStandardSize = -1f;

		private ParticleSystem.Particle[] m_HighlightedParticlesArray = null;

		private const int DEFAULT_SORTING_ORDER = 5;

		private ParticleSystem m_HighlightedBlockPS;

		private ParticleSystemRenderer m_HighlightedBlockPSRenderer;

		private Vector3 m_Center;

		private float m_DistanceCoef = 0f;
	}
}
