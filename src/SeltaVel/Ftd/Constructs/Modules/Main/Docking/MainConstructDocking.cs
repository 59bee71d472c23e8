/*
 * Tracks the one tractor beam currently aimed at this construct. From that beam and whether the
 * construct's own tractor beams are on, it picks the physics layer for its colliders. Beams call
 * SetAsTractorBeamTarget after setting their target construct to this one, and
 * NoLongerTractorBeamTarget when they release it. ConsiderWhetherMothershipOrStandard reads this
 * state to switch layers. The stored beam is dropped in the BlockMop clean-up phase.
 */
using SeltaVel.Common.Modules;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Unity;
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Docking
{
	[ConstructModule(typeof(IDocking), typeof(IDockingRestricted))]
	public class MainConstructDocking : MainConstructModule, IDocking, IDockingRestricted
	{
		public MainConstructDocking(MainConstruct C) : base(C)
		{
		}

        protected override void CleanUp(CleanUpPhase phase)
		{
			if (phase == CleanUpPhase.BlockMop)
			{
				TractorBeamTargettingUs = null;
			}
		}

		public TractorBeam TractorBeamTargettingUs { get; set; }

		public void SetAsTractorBeamTarget(TractorBeam newBeam)
		{
			if (newBeam.Data.Target.Construct != _construct)
				AdvLogger.LogInfo("Assign us as the target before calling this method. (SetAsTractorBeamTarget).", LogOptions.FileLog | LogOptions.SendAutomaticReportToDeveloper);

			// Only one beam is held. A different earlier beam has its force on its target wiped
			// before it is replaced. The new beam is stored even when the check above logged a
			// mismatch.
			if (TractorBeamTargettingUs != null && TractorBeamTargettingUs != newBeam)
			{
				TractorBeamTargettingUs.Data.Target.WipeForce();
			}


			TractorBeamTargettingUs = newBeam;
		}

		public bool IsThisConstructCurrentlyTractoringUs(MainConstruct constructPotentiallyTargettingUs)
		{
			if (AmIBeingTractored())
			{
				return TractorBeamTargettingUs.MainConstruct == constructPotentiallyTargettingUs;
			}

			return false;
		}

		public void NoLongerTractorBeamTarget(TractorBeam beam)
		{
			if (TractorBeamTargettingUs == null)
				AdvLogger.LogError("TractorBeamTargettingUs is null - CHECK THIS OUT!", LogOptions.FileLog | LogOptions.SendAutomaticReportToDeveloper);
			else if (TractorBeamTargettingUs != beam)
				AdvLogger.LogError("TractorBeamTargettingUs is null - CHECK THIS OUT!", LogOptions.FileLog | LogOptions.SendAutomaticReportToDeveloper);
			else
				TractorBeamTargettingUs = null;
		}

		public bool AmIBeingTractored()
		{
			// The construct counts as tractored only while the held beam both targets this
			// construct and is switched on.
			return AmITargetOfBeam() && TractorBeamTargettingUs.IsOn();
		}

		public bool AmITargetOfBeam()
		{
			return TractorBeamTargettingUs != null && TractorBeamTargettingUs.Data.Target.Construct == _construct;
		}

		/// <summary>
		/// This should be called whenever:
		///
		/// A tractor beam is attached
		/// Tractor beam on/off changes
		/// Platform becomes a mothership
		///
		/// </summary>
		public void ConsiderWhetherMothershipOrStandard()
		{
			bool anyBeamsOn = false;
			bool imTractored = AmIBeingTractored();
			var currentLayer = _construct.Colliders.ColliderStorage.CurrentLayer;

			foreach (var beam in _construct.iBlockTypeStorage.TractorBeamStore.Blocks)
			{
				if (beam.IsOn())
				{
					anyBeamsOn = true;
					break;
				}
			}

			// There are three cases. Own beams on and not tractored gives GlobalRaycast. No beams
			// on and not tractored gives Vehicle. Tractored with no own beams on gives
			// TractorTarget. Tractored with own beams on leaves the layer as it is, and each case
			// skips the update when already on that layer.
			if (anyBeamsOn && !imTractored && currentLayer != Layers.GlobalRaycast)
			{
				UpdateLayersOfColliders(Layers.GlobalRaycast);
			}
			else if (!anyBeamsOn && !imTractored && currentLayer != Layers.Vehicle)
			{
				UpdateLayersOfColliders(Layers.Vehicle);
			}
			else if (!anyBeamsOn & imTractored && currentLayer != Layers.TractorTarget)
			{
				UpdateLayersOfColliders(Layers.TractorTarget);
			}
		}

		public void UpdateLayersOfColliders(Layers newLayer)
		{
			_construct.UpdateLayersOfCollider(newLayer);
		}

		public Layers CurrentLayer => _construct.Colliders.ColliderStorage.CurrentLayer;
	}
}
