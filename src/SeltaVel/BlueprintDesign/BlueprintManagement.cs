/*
 * Assembles and refreshes a composite view of the main construct's design: one
 * BlueprintDesignViewer, a red highlight for the current block, a blue one for its closest block,
 * and up to five coloured block-list highlights, all parented under one root handed to ObjViewer.
 * InitDesignView must run before the highlight properties or SetNewBlocksList are used, because it
 * creates the components they call. Its first call builds the objects; any call while the design
 * is flagged invalid rebuilds the particles and re-initialises every highlight with the returned
 * scale and center. Clear destroys the root so the next call rebuilds everything, while
 * InvalidateDesign only forces the particle rebuild.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Ui.ObjViewer;
using UnityEngine;

namespace SeltaVel.BlueprintDesign
{
	public class BlueprintManagement
	{
		public Block a_CurrentACB
		{
			get
			{
				return this.m_CurrentACB;
			}
			set
			{
				// The highlight is redrawn only when the block changes, so assigning the same
				// block again does nothing.
				if (value != this.m_CurrentACB)
				{
					this.m_CurrentACB = value;
					this.m_HighlightACB.HighlightBlock(this.m_CurrentACB);
				}
			}
		}

		public Block a_ClosestBlock
		{
			get
			{
				return this.m_ClosestBlock;
			}
			set
			{
				// Same change check as the current block: an unchanged value leaves the blue
				// highlight as it is.
				if (value != this.m_ClosestBlock)
				{
					this.m_ClosestBlock = value;
					this.m_HighlightClosestBlock.HighlightBlock(this.m_ClosestBlock);
				}
			}
		}

		public BlueprintManagement(Rect BlueprintWindowDimension, VarRef<bool> IsMenuActive, int NbBlocksLists)
		{
			this.m_BlueprintWindowDimension = BlueprintWindowDimension;
			// Clamped to 0..5 to match the five list colours; for example, 8 becomes 5.
			this.m_NbBlocksLists = Mathf.Clamp(NbBlocksLists, 0, MAX_NB_BLOCKS_LISTS);
			this.m_AllHighlightBlocks = new DesignHighlightBlocks[this.m_NbBlocksLists];
			this.m_IsMenuActive = IsMenuActive;
		}

		public void Clear()
		{
			UnityEngine.Object.Destroy(this.m_FullDesignView);
			this.m_bDesignViewAlreadyInitialized = false;
			this.m_IsInvalid = true;
		}

		public void InvalidateDesign()
		{
			this.m_IsInvalid = true;
		}

		public void SetNewBlocksList(int BlocksListId, ICollection<Block> BlocksToHighlight)
		{
			// An out-of-range id is clamped onto the nearest list; for example, id 7 with three
			// lists goes to list 2.
			this.m_AllHighlightBlocks[Mathf.Clamp(BlocksListId, 0, this.m_NbBlocksLists - 1)].HighlightBlocks(BlocksToHighlight);
		}

		public void InitDesignView(IMainConstructBlock TheMainConstruct)
		{
			if (!this.m_bDesignViewAlreadyInitialized)
			{
				// Each layer gets its own copy of the viewer resource, and the components added
				// below read the ParticleSystem and renderer from it in Awake.
				GameObject componentsViewObject = R_Vehicles.DesignViewer.InstantiateACopy();
				GameObject currentAcbHighlightObject = R_Vehicles.DesignViewer.InstantiateACopy();
				GameObject closestBlockHighlightObject = R_Vehicles.DesignViewer.InstantiateACopy();
				GameObject[] listHighlightObjects = new GameObject[this.m_NbBlocksLists];
				for (int i = 0; i < this.m_NbBlocksLists; i++)
				{
					listHighlightObjects[i] = R_Vehicles.DesignViewer.InstantiateACopy();
				}
				this.m_ComponentsView = componentsViewObject.AddComponent<BlueprintDesignViewer>();
				this.m_HighlightACB = currentAcbHighlightObject.AddComponent<DesignHighlightBlock>();
				this.m_HighlightClosestBlock = closestBlockHighlightObject.AddComponent<DesignHighlightBlock>();
				for (int j = 0; j < this.m_NbBlocksLists; j++)
				{
					this.m_AllHighlightBlocks[j] = listHighlightObjects[j].AddComponent<DesignHighlightBlocks>();
				}
				// A root left from an earlier view is destroyed before a new one is made.
				if (null != this.m_FullDesignView)
				{
					UnityEngine.Object.Destroy(this.m_FullDesignView);
				}
				this.m_FullDesignView = new GameObject("Full design+highlight");
				this.m_ComponentsView.transform.SetParent(this.m_FullDesignView.transform);
				this.m_HighlightACB.transform.SetParent(this.m_FullDesignView.transform);
				this.m_HighlightClosestBlock.transform.SetParent(this.m_FullDesignView.transform);
				for (int k = 0; k < this.m_NbBlocksLists; k++)
				{
					this.m_AllHighlightBlocks[k].transform.SetParent(this.m_FullDesignView.transform);
				}
				// The viewer shows the design until the menu flag becomes false.
				ObjViewer.GetSingleton().BeginDisplay(this.m_FullDesignView.transform, this.m_BlueprintWindowDimension, () => !this.m_IsMenuActive._);
				this.m_bDesignViewAlreadyInitialized = true;
			}
			if (this.m_IsInvalid)
			{
				Vector3 center;
				float distanceCoef = this.m_ComponentsView.CreateView(TheMainConstruct.GetForce().Source.GetBlueprint(), out center);
				// Sorting orders 50 and 49 draw the current and closest block highlights above the
				// lists (2 to 6) and the design (1).
				this.m_HighlightACB.Init(distanceCoef, center, new Color(1f, 0f, 0f, 1f), 50);
				this.m_HighlightClosestBlock.Init(distanceCoef, center, new Color(0f, 0f, 1f, 1f), 49);
				for (int i = 0; i < this.m_NbBlocksLists; i++)
				{
					// List i takes colour i and sorting order i+2.
					this.m_AllHighlightBlocks[i].Init(distanceCoef, center, this.m_BlocksListsColors[i], i + 2);
				}
				// Called directly because Init has just hidden the particle, and the property
				// setter would skip an unchanged block.
				this.m_HighlightACB.HighlightBlock(this.a_CurrentACB);
				ControlBlock controlBlock = this.a_CurrentACB as ControlBlock;
				if (null != controlBlock)
				{
					// For a control block, its closest block replaces the stored one.
					this.a_ClosestBlock = controlBlock.ClosestBlock;
				}
				if (null != this.a_ClosestBlock)
				{
					// Re-applied for the same reason as the current block, since Init reset this
					// particle too.
					this.m_HighlightClosestBlock.HighlightBlock(this.a_ClosestBlock);
				}
				this.m_IsInvalid = false;
			}
		}

		private Block m_CurrentACB = null;

		private Block m_ClosestBlock = null;

		private DesignHighlightBlock m_HighlightClosestBlock;

		private DesignHighlightBlock m_HighlightACB;

		private DesignHighlightBlocks[] m_AllHighlightBlocks;

		private BlueprintDesignViewer m_ComponentsView;

		private const int MAX_NB_BLOCKS_LISTS = 5;

		private GameObject m_FullDesignView;

		private Rect m_BlueprintWindowDimension;

		private bool m_bDesignViewAlreadyInitialized = false;

		private bool m_IsInvalid = true;

		private readonly int m_NbBlocksLists = 0;

		/// <summary>
		/// Indexed by block-list id; the five entries match MAX_NB_BLOCKS_LISTS.
		/// </summary>
		private readonly Color[] m_BlocksListsColors = new Color[]
		{
			new Color(0.32f, 0.94f, 0.91f, 1f),
			new Color(1f, 0.65f, 0f, 1f),
			new Color(0f, 0.65f, 0f, 1f),
			new Color(1f, 1f, 0.4f, 1f),
			new Color(0.8f, 0.6f, 1f, 1f)
		};

		private VarRef<bool> m_IsMenuActive = null;
	}
}
