/*
 * A placeable block that offers a list of blueprints to spawn, each described by a SpawnPackage
 * held in DataPackets. A normal first placement seeds ten packages that point at built-in example
 * designs. In single-player designer mode, Secondary opens UsefulSpawnerUi; outside it, Secondary
 * only plays a failure sound. SpawnThisPacket loads a blueprint and places it ahead of the block,
 * or in front of a free tractor beam. StateChanged ties a once-per-second callback to whether the
 * block is on a construct, and it frees the texture created in BlockStart when the block is
 * removed for good.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Persistence;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Persistence.Inits;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ui.Elements;
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using UnityEngine;

namespace SeltaVel.Blocks.Tutorials
{
    public class UsefulSpawnerBlock : Block
    {
		static UsefulSpawnerBlock()
		{
			UsefulSpawnerBlock._locFile = Loc.GetFile( "Tutorial_UsefulSpawnerBlock" );
		}

		public UsefulSpawnerBlock() : base()
        {
        }

		/// <summary>
		/// Locked while the release feature keyed "spawnconsole" is locked.
		/// </summary>
		public override bool ReleaseLocked()
		{
			return FeatureRelease.IsLocked( "spawnconsole" );
		}

		public override void BlockStart()
		{
			base.BlockStart();
			// Destroyed in StateChanged once the block is permanently removed, since a Unity
			// texture's native resources are only released by Destroy.
			this._combinedTexture = new Texture2D( 512, 512 );
		}

		public override void InitialiseAfterFirstPlaced( bool isPlacedAsPrefab )
		{
			// Defaults are seeded only for a normal placement; placing as a prefab adds no
			// packages here.
			if ( !isPlacedAsPrefab )
			{
				// Each package sets a blueprint path, an image tag, a localised description and
				// IsDefault true. SpawnThisPacket looks the path up in the built-in folder and
				// then the player folder, and IsDefault makes it hand the spawned construct to the
				// progression module.
				SpawnPackage spawnPackage = this.DataPackets.NewPackage<SpawnPackage>( new SpawnPackage() );
				spawnPackage.BlueprintSource.Us = "Guides/Examples/ABlock";
				spawnPackage.ImageLink.Us = "#JustABlock";
				spawnPackage.Description.Us = UsefulSpawnerBlock._locFile.Get( "String_JustABlock1", "A block you can start to build from.", true );
				spawnPackage.IsDefault.Us = true;
				SpawnPackage shipTrainerPackage = this.DataPackets.NewPackage<SpawnPackage>( new SpawnPackage() );
				shipTrainerPackage.BlueprintSource.Us = "Guides/Examples/ShipTrainer";
				shipTrainerPackage.ImageLink.Us = "#ShipTrainer";
				shipTrainerPackage.Description.Us = UsefulSpawnerBlock._locFile.Get( "String_BasicsOfBuildingAShip", "This design shows you the basics of building a ship. The signposts and annotations give you information about different components.", true );
				shipTrainerPackage.IsDefault.Us = true;
				SpawnPackage propTrainerPackage = this.DataPackets.NewPackage<SpawnPackage>( new SpawnPackage() );
				propTrainerPackage.BlueprintSource.Us = "Guides/Examples/PropTrainer";
				propTrainerPackage.ImageLink.Us = "#PropTrainer";
				propTrainerPackage.Description.Us = UsefulSpawnerBlock._locFile.Get( "String_BasicsOfBuildingAPropellerPlane", "This design shows you the basics of building a propeller plane.The signposts and annotations give you information about different components.", true );
				propTrainerPackage.IsDefault.Us = true;
				SpawnPackage jetTrainerPackage = this.DataPackets.NewPackage<SpawnPackage>( new SpawnPackage() );
				jetTrainerPackage.BlueprintSource.Us = "Guides/Examples/JetTrainer";
				jetTrainerPackage.ImageLink.Us = "#JetTrainer";
				jetTrainerPackage.Description.Us = UsefulSpawnerBlock._locFile.Get( "String_BasicsOfBuildingAJetPlane", " This design shows you the basics of building a jet plane.The signposts and annotations give you information about different components.", true );
				jetTrainerPackage.IsDefault.Us = true;
				SpawnPackage subTrainerPackage = this.DataPackets.NewPackage<SpawnPackage>( new SpawnPackage() );
				subTrainerPackage.BlueprintSource.Us = "Guides/Examples/SubTrainer";
				subTrainerPackage.ImageLink.Us = "#SubTrainer";
				subTrainerPackage.Description.Us = UsefulSpawnerBlock._locFile.Get( "String_BasicsOfBuildingASubmarine", "This design shows you the basics of building a submarine. The signposts and annotations give you information about different components.", true );
				subTrainerPackage.IsDefault.Us = true;
				SpawnPackage heliTrainerPackage = this.DataPackets.NewPackage<SpawnPackage>( new SpawnPackage() );
				heliTrainerPackage.BlueprintSource.Us = "Guides/Examples/HeliTrainer";
				heliTrainerPackage.ImageLink.Us = "#HeliTrainer";
				heliTrainerPackage.Description.Us = UsefulSpawnerBlock._locFile.Get( "String_BasicsOfBuildingAHelicopter", "This design shows you the basics of building a helicopter. The signposts and annotations give you information about different components.", true );
				heliTrainerPackage.IsDefault.Us = true;
				SpawnPackage blimpTrainerPackage = this.DataPackets.NewPackage<SpawnPackage>( new SpawnPackage() );
				blimpTrainerPackage.BlueprintSource.Us = "Guides/Examples/BlimpTrainer";
				blimpTrainerPackage.ImageLink.Us = "#BlimpTrainer";
				blimpTrainerPackage.Description.Us = UsefulSpawnerBlock._locFile.Get( "String_BasicsOfBuildingABlimp", "This design shows you the basics of building a blimp. The signposts and annotations give you information about different components.", true );
				blimpTrainerPackage.IsDefault.Us = true;
				SpawnPackage hydrofoilTrainerPackage = this.DataPackets.NewPackage<SpawnPackage>( new SpawnPackage() );
				hydrofoilTrainerPackage.BlueprintSource.Us = "Guides/Examples/HydrofoilTrainer";
				hydrofoilTrainerPackage.ImageLink.Us = "#HydrofoilTrainer";
				hydrofoilTrainerPackage.Description.Us = UsefulSpawnerBlock._locFile.Get( "String_BasicsOfBuildingAHydrofoil", "This design shows you the basics of building a hydrofoil. The signposts and annotations give you information about different components.", true );
				hydrofoilTrainerPackage.IsDefault.Us = true;
				SpawnPackage spySatTrainerPackage = this.DataPackets.NewPackage<SpawnPackage>( new SpawnPackage() );
				spySatTrainerPackage.BlueprintSource.Us = "Guides/Examples/SpySatTrainer";
				spySatTrainerPackage.ImageLink.Us = "#SpySatTrainer";
				spySatTrainerPackage.Description.Us = UsefulSpawnerBlock._locFile.Get( "String_BasicsOfBuildingASpySatellite", "This design shows you the basics of building a spy satellite for use on the strategic map. The signposts and annotations give you information about different components.", true );
				spySatTrainerPackage.IsDefault.Us = true;
				SpawnPackage tankTrainerPackage = this.DataPackets.NewPackage<SpawnPackage>( new SpawnPackage() );
				tankTrainerPackage.BlueprintSource.Us = "Guides/Examples/TankTrainer";
				tankTrainerPackage.ImageLink.Us = "#TankTrainer";
				tankTrainerPackage.Description.Us = UsefulSpawnerBlock._locFile.Get( "String_BasicsOfBuildingATank", "This design shows you the basics of building a tank for use in a land campaign. The signposts and annotations give you information about different components.", true );
				tankTrainerPackage.IsDefault.Us = true;
			}
		}

		/// <summary>
		/// Holds every spawn option, both the seeded defaults and those added by NewSpawningOption.
		/// </summary>
		public SpawnPackageManager DataPackets { get; set; } = new SpawnPackageManager(100U, 0U);

		public override void StateChanged( IBlockStateChange change )
		{
			base.StateChanged( change );
			// Registering and unregistering both wrap the same instance method, and delegates to
			// the same method on the same object compare equal, so the scheduler can match the
			// removal.
			if ( change.IsAvailableToConstruct )
			{
				this.MainConstruct.SchedulerRestricted.RegisterFor1PerSecond( new Action<ITimeStep>( this.MonitorImagery ) );
			}
			else if ( change.IsLostToConstructOrConstructLost )
			{
				this.MainConstruct.SchedulerRestricted.UnregisterFor1PerSecond( new Action<ITimeStep>( this.MonitorImagery ) );
			}
			// Checked separately from the branch above, so it runs whichever of those branches
			// fired.
			if ( change.IsPermanentlyRemovedOrConstructDestroyed )
			{
				UnityEngine.Object.Destroy( this._combinedTexture );
			}
		}

		private void MonitorImagery( ITimeStep obj )
		{
		}

		/// <summary>
		/// Adds a new package with default fields to DataPackets.
		/// </summary>
		public void NewSpawningOption()
		{
			SpawnPackage spawnPackage = this.DataPackets.NewPackage<SpawnPackage>( new SpawnPackage() );
		}

		public override void Secondary( Transform T )
		{
			// Outside single-player designer mode the interaction only plays the failure sound.
			if ( this.Active )
			{
				new UsefulSpawnerUi( this ).ActivateGui( GuiActivateType.DEPENDANT );
				return;
			}
			GUISoundManager.GetSingleton().PlayFailure();
		}

		protected override void AppendToolTip( ProTip tip )
		{
			tip.SetSpecial_Name( UsefulSpawnerBlock._locFile.Get( "SpecialName", "Spawn-o-matic", true ), UsefulSpawnerBlock._locFile.Get( "SpecialDescription", "An easy way to spawn useful designs that will help you learn how to play FTD", true ) );
			tip.InfoOnly = false;
			// The interaction line mirrors Secondary: the pick prompt when Active, otherwise a
			// wrong-mode warning.
			if ( this.Active )
			{
				tip.SetSpecial_Interaction( UsefulSpawnerBlock._locFile.Get( "Tip_PressQToPick", "Press <<Q>> to pick something to spawn", true ) );
				return;
			}
			tip.SetSpecial_Interaction( UsefulSpawnerBlock._locFile.Get( "Tip_WrongMode", "<!Spawn-o-Matic only works in single player designer mode.!>", true ) );
		}

		public bool Active
		{
			get
			{
				// Read fresh from the current instance header on each call, so it follows the mode
				// without caching.
				return InstanceSpecification.i.Header.IsSinglePlayerDesigner;
			}
		}

		public bool SpawnThisPacket( SpawnPackage package, InputType clickType )
		{
			string us = package.BlueprintSource.Us;
			// Null, empty or whitespace-only paths fall straight through to return false without
			// any file lookup.
			if ( !string.IsNullOrEmpty( us ) && !string.IsNullOrWhiteSpace( us ) )
			{
				BlueprintFile blueprintFile = GameFolders.GetBuiltInBlueprintFolder().GetFile( us, true );
				// Built-in blueprints take priority; the player folder is tried only when the
				// built-in lookup is null or the file does not exist.
				if ( blueprintFile == null || !blueprintFile.Exists )
				{
					blueprintFile = GameFolders.GetPlayerBlueprintFolder().GetFile( us, true );
				}
				if ( blueprintFile != null && blueprintFile.Exists )
				{
					Blueprint bp = blueprintFile.Load( true );
					TractorBeam tractorBeam = this.AvailableDock();
					// The default spot is 100 units along the block's forward axis, with the
					// block's rotation; a free tractor beam overrides both.
					Vector3 spawnPosition = this.GameWorldPosition + this.GameWorldForwards * 100f;
					Quaternion spawnRotation = this.GameWorldRotation;
					if ( tractorBeam != null )
					{
						// With a beam, the design appears HoldDistance + 20 ahead of the beam and
						// takes the beam's rotation. For example, a hold distance of 30 places it
						// 50 units out.
						spawnPosition = tractorBeam.GameWorldPosition + tractorBeam.GameWorldForwards * ( tractorBeam.Data.HoldDistance.Us + 20f );
						spawnRotation = tractorBeam.GameWorldRotation;
					}
					// The frame-local position is converted to a universal position before the
					// blueprint is initialised.
					BlueprintPositioning blueprintPositioning = new BlueprintPositioning(PlanetList.MainFrame.FramePositionToUniversalPosition( spawnPosition ), spawnRotation);
					// Spawned with creative instructions for the local team; a null result skips
					// to the final return false.
					MainConstruct mainConstruct = new BlueprintInitialisation().Run( blueprintPositioning, new Blueprint2Construct( bp, SpawnInstructions.Creative ), GAME_STATE.MyTeam );
					if ( mainConstruct != null )
					{
						// The new force takes the blueprint's file name.
						mainConstruct.GetForce().ChangeNameAndFlowDown( blueprintFile.FileName );
						if ( tractorBeam != null )
						{
							// Points the free beam at the new force's id and switches its mode on.
							tractorBeam.Data.Target.Us = mainConstruct.GetForce().Id.Id;
							tractorBeam.Data.Mode.Us = true;
						}
						if ( package.IsDefault.Us )
						{
							ProfileManager.Instance.GetModule<MProgression_Ftd>().MakeItOurs( mainConstruct );
						}
						// A right-click spawn strips the guidance: all lore packages are removed
						// and every signpost is separated from the construct.
						if ( clickType == InputType.DOWN_RIGHT )
						{
							mainConstruct.Lore.Lore.RemoveAllPackages();
							// Signposts are copied into a new list first, so separating blocks
							// does not alter the collection being walked.
							List<SignPost> signPosts = new List<SignPost>( mainConstruct.BlockTypeStorage.SignPostStore.Blocks );
							using ( List<SignPost>.Enumerator enumerator = signPosts.GetEnumerator() )
							{
								while ( enumerator.MoveNext() )
								{
									SignPost signPost = enumerator.Current;
									signPost.SeparateBlock( null, false, false );
								}
							}
						}
						return true;
					}
				}
			}
			return false;
		}

		private TractorBeam AvailableDock()
		{
			// Returns the first tractor beam on this construct whose target has no force, or null
			// when there are no beams or every beam has a target.
			foreach ( TractorBeam tractorBeam in this.MainConstruct.iBlockTypeStorage.TractorBeamStore.Blocks )
			{
				if ( tractorBeam.Data.Target.Force == null )
				{
					return tractorBeam;
				}
			}
			return null;
		}

		public static ILocFile _locFile;

		private Texture2D _combinedTexture;
	}
}
