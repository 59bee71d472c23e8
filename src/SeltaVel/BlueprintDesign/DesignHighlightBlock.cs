/*
 * Marks one block in the design view with a single enlarged coloured particle placed in the same
 * centered, scaled space as BlueprintDesignViewer. Awake caches the particle system and renderer.
 * Init records scale, center, colour and sorting order and emits the particle hidden;
 * HighlightBlock then moves it onto the block, or hides it again for null. Init must come before
 * HighlightBlock, since scale and center start at zero.
 */
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Ui.ObjViewer;
using UnityEngine;

namespace SeltaVel.BlueprintDesign
{
	public class DesignHighlightBlock : MonoBehaviour
	{
		private void Awake()
		{
			this.m_HighlightedBlockPS = base.gameObject.GetComponent<ParticleSystem>();
			ParticleSystem.MainModule main = this.m_HighlightedBlockPS.main;
			main.startLifetime = 360000f;
			this.m_HighlightedBlockPSRenderer = base.gameObject.GetComponent<ParticleSystemRenderer>();
		}

		public void Init(float DistanceCoef, Vector3 Center)
		{
			this.Init(DistanceCoef, Center, this.DEFAULT_HIGHLIGTHED_COLOR, DEFAULT_SORTING_ORDER);
		}

		public void Init(float DistanceCoef, Vector3 Center, Color HighLightColor, int SortingOrder)
		{
			this.m_DistanceCoef = DistanceCoef;
			this.m_Center = Center;
			this.m_HighlightedColor = HighLightColor;
			this.m_HighlightedBlockPSRenderer.sortingOrder = SortingOrder;
			this.m_HighlightedBlockPS.Emit(1);
			this.m_HighlightedBlockPS.GetParticles(this.m_HighlightedParticlesArray);
			// The standard size is read once from the first emitted particle; -1 marks it as not
			// yet read.
			if (this.m_ParticleStandardSize < 0f)
			{
				this.m_ParticleStandardSize = this.m_HighlightedParticlesArray[0].startSize;
			}
			this.m_HighlightedParticlesArray[0].position = Vector3.zero * this.m_DistanceCoef;
			// Transparent and zero-sized, the particle stays invisible until a block is
			// highlighted.
			this.m_HighlightedParticlesArray[0].startColor = new Color(0f, 0f, 0f, 0f);
			this.m_HighlightedParticlesArray[0].startSize = 0f;
			this.m_HighlightedBlockPS.SetParticles(this.m_HighlightedParticlesArray, 1);
			base.transform.localPosition = Vector3.zero;
			base.transform.localRotation = Quaternion.identity;
		}

		public void HighlightBlock(Block BlockToHighlight)
		{
			if (null == BlockToHighlight)
			{
				// A null block hides the particle by shrinking it to zero; the white colour then
				// has no visible effect.
				this.m_HighlightedParticlesArray[0].startSize = 0f;
				this.m_HighlightedParticlesArray[0].startColor = this.m_BlockColor;
			}
			else
			{
				Vector3 blockPosition = BlockToHighlight.LocalPosition;
				// Walks up the sub-construct chain, rotating and offsetting by each spawned
				// transform until the main construct or a non-sub-construct parent is reached. For
				// example, (1,0,0) in an unrotated sub-construct spawned at (0,2,0) becomes
				// (1,2,0).
				if (BlockToHighlight.IsOnSubConstructable)
				{
					ISubConstructBlock subConstruct = BlockToHighlight.GetSubConstruct();
					while (subConstruct != null && !subConstruct.IsMain)
					{
						blockPosition = subConstruct.SpawnedLocalRotation * blockPosition + subConstruct.SpawnedLocalPosition;
						subConstruct = (subConstruct.Parent as ISubConstructBlock);
					}
				}
				// Same mapping as the design particles; for example, with coefficient 0.05 a block
				// 20 units right of the center lands at x = 1.
				this.m_HighlightedParticlesArray[0].position = (blockPosition - this.m_Center) * this.m_DistanceCoef;
				this.m_HighlightedParticlesArray[0].startColor = this.m_HighlightedColor;
				// Drawn at three times the standard particle size.
				this.m_HighlightedParticlesArray[0].startSize = this.m_ParticleStandardSize * 3f;
			}
			this.m_HighlightedBlockPS.SetParticles(this.m_HighlightedParticlesArray, 1);
		}

		private readonly Color DEFAULT_HIGHLIGTHED_COLOR = new Color(1f, 0f, 0f, 1f);

		private readonly Color m_BlockColor = new Color(1f, 1f, 1f, 1f);

		private ParticleSystem m_HighlightedBlockPS;

		private ParticleSystemRenderer m_HighlightedBlockPSRenderer;

		private ParticleSystem.Particle[] m_HighlightedParticlesArray = new ParticleSystem.Particle[]
		{
			default(ParticleSystem.Particle)
		};

		private float m_DistanceCoef = 0f;

		private float m_ParticleStandardSize = -1f;

		private const int DEFAULT_SORTING_ORDER = 10;

		private Color m_HighlightedColor;

		private Vector3 m_Center;
	}
}
