/*
 * Picks alternative meshes for a construct's wood-family and wing blocks, in either a detailed
 * mode or a cheaper one. Before blocks initialise, ConstructableMeshChoice resolves item runtime
 * ids by name. After they initialise, it chooses the mode from the block count and the graphics
 * option, and it re-checks that choice on every scheduled update. In detailed mode, each added
 * block triggers a mesh reselection around it through the Wood and Wing choosers; in the cheaper
 * mode, wood gets a fixed simple mesh and only wings are reselected. Each chooser owns a
 * MeshChoiceLocation, which is cleaned up after instance release.
 */
using System;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.MeshChoice
{
	/// <summary>
	/// Base for a mesh chooser for one kind of block: Do recomputes and applies the mesh for a
	/// single block, and L holds the neighbourhood data the subclass reads.
	/// </summary>
	public abstract class MeshChoiceBlock
	{
		public MeshChoiceLocation L { get; set; }

		public abstract void Do(Block B);

		public void CleanUp()
		{
			L.CleanUp();
		}
	}
	[SeltaVel.Modding.ConstructModule(typeof(IMeshChoice), typeof(IMeshChoiceRestricted))]
	public class ConstructableMeshChoice : AllConstructModule, IMeshChoice, IMeshChoiceRestricted, SeltaVel.Modding.IRestrictedModuleInterface, SeltaVel.Modding.IFullModuleInterface
	{
		/// <summary>
		/// Resolves an item name to its runtime id and records that id with P in D, so the chooser
		/// owning D treats that item as P; returns the id, or -1 after logging when the name is
		/// unknown, leaving D unchanged. Dictionary.Add throws if two names resolve to the same id.
		/// </summary>
		private int Add(System.Collections.Generic.Dictionary<int, Prox> D, string name, Prox P)
		{
			bool found;
			SeltaVel.Modding.Types.ItemDefinition itemDefinition = ((SeltaVel.Modding.AssetHolder)SeltaVel.Modding.Configured.i).Get<SeltaVel.Modding.Containers.ModificationComponentContainerItem>().Find(name, out found);
			int result;
			if (found)
			{
				D.Add(itemDefinition.ComponentId.RuntimeId, P);
				result = itemDefinition.ComponentId.RuntimeId;
			}
			else
			{
				SeltaVel.Core.Logger.AdvLogger.LogError("Could not find " + name + " in ConstructableMeshChoice", SeltaVel.Core.Logger.LogOptions.LogToFile);
				result = -1;
			}
			return result;
		}

		public ConstructableMeshChoice(AllConstruct C) : base(C)
		{
		}

		public override void LinkUpExternallyPriorToBlocksInitialising()
		{
			this._graphicOptions = SeltaVel.PlayerProfiles.ProfileManager.Instance.GetModule<SeltaVel.PlayerProfiles.MGraphicOptions_Ftd>();
			// Only the wood, wing and aileron ids are kept for dispatch; stone, metal and alloy
			// are registered as Same and the sail parts as Empty, but those blocks are never
			// reassigned themselves.
			this.wingI = this.Add(this.Wing.L.ItemNumbers, "Wing", Prox.Same);
			this.aileronI = this.Add(this.Wing.L.ItemNumbers, "Aileron", Prox.Same);
			this.woodI = this.Add(this.Wood.L.ItemNumbers, "Wood Block", Prox.Same);
			this.Add(this.Wood.L.ItemNumbers, "Stone Block", Prox.Same);
			this.Add(this.Wood.L.ItemNumbers, "Metal Block", Prox.Same);
			this.Add(this.Wood.L.ItemNumbers, "Light-Weight Alloy Block", Prox.Same);
			this.Add(this.Wood.L.ItemNumbers, "Sail Main Block", Prox.Empty);
			this.Add(this.Wood.L.ItemNumbers, "Sail Attachment", Prox.Empty);
			this.Add(this.Wood.L.ItemNumbers, "Sail Winch", Prox.Empty);
		}

		private MeshChoiceBlock_Wood Wood = new MeshChoiceBlock_Wood
		{
			L = new MeshChoiceLocation()
		};

		private MeshChoiceBlock_Wing Wing = new MeshChoiceBlock_Wing
		{
			L = new MeshChoiceLocation()
		};

		private int woodI;

		private int aileronI;

		private int wingI;

		/// <summary>
		/// Starts true; LinkUpExternallyAfterBlocksInitialising sets the real value, and Update
		/// compares against it so meshes are rebuilt only when the mode changes.
		/// </summary>
		private bool _complexBlocks = true;

		private SeltaVel.PlayerProfiles.MGraphicOptions_Ftd _graphicOptions;

		public override void LinkUpExternallyAfterBlocksInitialising()
		{
			((SeltaVel.Common.Scheduling.ISchedulerRestricted)base._construct.Main.Scheduler).RegisterForUpdate(new Action<SeltaVel.Core.Timing.ITimeStep>(this.Update));
			// Example: 4,800 blocks with the complex option on gives detailed mode; 5,001 blocks,
			// or the option off, gives simple wood.
			if (base._construct.AllBasicsRestricted.GetNumberBlocks() <= 5000 && this._graphicOptions.ComplexBlocks)
			{
				this._complexBlocks = true;
				this.MakeAllComplex();
			}
			else
			{
				this._complexBlocks = false;
				this.MakeWoodSimpleAndWingsComplex();
			}
		}

		protected override void CleanUp(SeltaVel.Common.Modules.CleanUpPhase phase)
		{
			// Teardown happens in two phases: the update hook is dropped before release, while the
			// choosers' locations are freed and the references nulled only after release.
			if (phase == SeltaVel.Common.Modules.CleanUpPhase.BeforeInstanceRelease)
			{
				((SeltaVel.Common.Scheduling.ISchedulerRestricted)base._construct.Main.Scheduler).UnregisterForUpdate(new Action<SeltaVel.Core.Timing.ITimeStep>(this.Update));
				return;
			}
			if (phase != SeltaVel.Common.Modules.CleanUpPhase.AfterInstanceRelease)
			{
				return;
			}
			this.Wood.CleanUp();
			this.Wing.CleanUp();
			this.Wood = null;
			this.Wing = null;
		}

		private void Update(SeltaVel.Core.Timing.ITimeStep dt)
		{
			// Repeats the link-up test every tick; both branches act only when the mode changes,
			// so a steady construct costs just this comparison.
			if (this._graphicOptions.ComplexBlocks && base._construct.AllBasicsRestricted.GetNumberBlocks() <= 5000)
			{
				if (!this._complexBlocks)
				{
					this._complexBlocks = true;
					this.MakeAllComplex();
					return;
				}
			}
			else if (this._complexBlocks)
			{
				this._complexBlocks = false;
				this.MakeWoodSimpleAndWingsComplex();
			}
		}

		public override void BlockAdded(Block B, SeltaVel.Common.Modules.Added addType)
		{
			this.UpdateMesh(B.LocalPosition.x, B.LocalPosition.y, B.LocalPosition.z);
		}

		/// <summary>
		/// In detailed mode, reselects every live block in the 3x3x3 cube centred on the given
		/// cell, including the cell itself, and then the six live blocks exactly two cells away
		/// along each axis, so their meshes are recomputed with the new block present.
		/// </summary>
		private void UpdateMesh(int x, int y, int z)
		{
			if (!this._complexBlocks)
			{
				this.UpdateMeshSimple(x, y, z);
				return;
			}
			
			for (var xOffset = x - 1; xOffset <= x + 1; xOffset++)
			{
				for (var yOffset = y - 1; yOffset <= y + 1; yOffset++)
				{
					for (var zOffset = z - 1; zOffset <= z + 1; zOffset++)
					{
						var blockFromConstruct = base._construct.AllBasicsRestricted[xOffset, yOffset, zOffset];

						if (blockFromConstruct && blockFromConstruct.IsAlive)
							this.SelectAction(blockFromConstruct);
					}
				}
			}

			var block = base._construct.AllBasicsRestricted[x, y, z + 2];

			if (block && block.IsAlive)
				this.SelectAction(block);

			block = base._construct.AllBasicsRestricted[x, y, z - 2];

			if (block && block.IsAlive)
				this.SelectAction(block);

			block = base._construct.AllBasicsRestricted[x, y + 2, z];

			if (block && block.IsAlive)
				this.SelectAction(block);

			block = base._construct.AllBasicsRestricted[x, y - 2, z];

			if (block && block.IsAlive)
				this.SelectAction(block);

			block = base._construct.AllBasicsRestricted[x + 2, y, z];

			if (block && block.IsAlive)
				this.SelectAction(block);

			block = base._construct.AllBasicsRestricted[x - 2, y, z];

			if (block && block.IsAlive)
				this.SelectAction(block);
		}

		/// <summary>
		/// Tests wood first, then wing or aileron; any other item is ignored, so only the three
		/// resolved ids are ever reassigned.
		/// </summary>
		private void SelectAction(Block B)
		{
			int itemNumber = B.itemNumber;
			if (this.woodI == itemNumber)
			{
				this.Wood.Do(B);
				return;
			}
			if (this.wingI == itemNumber || this.aileronI == itemNumber)
			{
				this.Wing.Do(B);
			}
		}

		/// <summary>
		/// Cheaper path: scans only the 3x3x3 cube and reselects only blocks matching wingI; wood
		/// keeps the fixed simple mesh set by MakeWoodSimpleAndWingsComplex.
		/// </summary>
		private void UpdateMeshSimple(int x, int y, int z)
		{
			for (int i = x - 1; i <= x + 1; i++)
			{
				for (int j = y - 1; j <= y + 1; j++)
				{
					for (int k = z - 1; k <= z + 1; k++)
					{
						Block blockFromConstructable = base._construct.AllBasicsRestricted[i, j, k];
						if (blockFromConstructable && blockFromConstructable.IsAlive)
						{
							int itemNumber = blockFromConstructable.itemNumber;
							if (this.wingI == itemNumber)
							{
								this.Wing.Do(blockFromConstructable);
							}
						}
					}
				}
			}
		}

		private void MakeAllComplex()
		{
			if (SeltaVel.Core.Constants.Get.IsUnitTesting)
			{
				return;
			}
			// Walks dead as well as alive blocks, skipping only null entries; chunks are refreshed
			// once after the loop, and only when the construct has chunks.
			foreach (Block block in base._construct.AllBasicsRestricted.AliveAndDead.Blocks)
			{
				if (block)
				{
					if (block.itemNumber == this.woodI)
					{
						this.Wood.Do(block);
					}
					else if (block.itemNumber == this.wingI || block.itemNumber == this.aileronI)
					{
						this.Wing.Do(block);
					}
				}
			}
			base._construct.Chunks?.UpdateAll();
		}

		private void MakeWoodSimpleAndWingsComplex()
		{
			if (SeltaVel.Core.Constants.Get.IsUnitTesting)
			{
				return;
			}
			foreach (Block block in base._construct.AllBasicsRestricted.AliveAndDead.Blocks)
			{
				if (block)
				{
					if (block.itemNumber == this.woodI)
					{
						// Resets the offset to zero together with the mesh so the simple wood mesh
						// sits at the block's origin.
						block.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodSimple.Get(), false);
						block.ChunkStuff.SetMeshLocalOffset(Vector3.zero, false);
					}
					else if (block.itemNumber == this.wingI || block.itemNumber == this.aileronI)
					{
						this.Wing.Do(block);
					}
				}
			}
			if (base._construct.Chunks != null)
			{
				base._construct.Chunks.UpdateAll();
			}
		}

		/// <summary>
		/// Replaces the transform's local position with shift rather than adding to it.
		/// </summary>
		public void Shift(Transform T, Vector3 shift)
		{
			T.localPosition = shift;
		}
	}
}
