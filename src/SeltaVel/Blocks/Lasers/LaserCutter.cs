/*
 * Runs a laser cutter block that forms a beam with one partner cutter facing it on the same
 * construct and in the same laser node. FeelerFlowDown finds and links the partner. StateChanged
 * switches RunFixedUpdate on or off with the scheduler. Each tick, while the pair is linked and
 * alive, a grid cast along the gap damages the first block it hits, and KillProjectiles damages
 * missiles and CRAM shells whose last step crossed the beam. Both draw continuous-wave energy from
 * the node, scaled by the static multipliers. _ourReturn is shared by the caster and the update:
 * it is set up, read and then released each tick.
 */
using System.Linq;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core.Help;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Timing;
using SeltaVel.Effects;
using SeltaVel.Effects.Creators;
using SeltaVel.Effects.Creators.Lasers;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Ftd.Missiles;
using SeltaVel.GridCasts;
using SeltaVel.GridCasts.Interfaces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.Lasers
{
	public class LaserCutter : LaserComponent
	{
		public static ILocFile _locFile = Loc.GetFile("Laser_Cutter");

		public LaserBeams CWBeam;

		private Light cwLight;

		private LensFlare cwLensEffect;

		private ParticleSystem.MainModule cwFireParticle;

		private ParticleSystem cwFirePS;

		private GridCasting _ourCaster;

		/// <summary>
		/// Set on both cutters at once by FeelerFlowDown, and cleared there before each new search,
		/// so a cutter without a match keeps it null and never shows a beam.
		/// </summary>
		private LaserCutter _pairedCutter;

		/// <summary>
		/// Applied to both block and projectile hits, and reported in GetTechInfo, so each unit of
		/// node damage becomes ten, e.g. 50 becomes 500.
		/// </summary>
		private static float _damageMultiplier = 10f;

		private static float _apMultiplier = 10f;

		/// <summary>
		/// Bound to _ourCaster at start, so each cast writes its hits here rather than returning
		/// them.
		/// </summary>
		private GridCastReturn _ourReturn = new GridCastReturn();

		protected override int ConnectionType => 0;

		public override void ComponentStart()
		{
			CWBeam = new LaserBeamMaker(GameWorldPosition, GameWorldRotation)
			{
				Color = Color.blue
			}.MakeBeam<LaserBeams>().GetComponent<LaserBeams>();
			// Local space makes the z values written in RunFixedUpdate distances along the beam's
			// own forward axis from the block.
			CWBeam.LineRenderer.useWorldSpace = false;
			cwLight = CWBeam.GetComponentInChildren<Light>();
			cwLensEffect = CWBeam.GetComponentInChildren<LensFlare>();
			cwFireParticle = CWBeam.GetComponentInChildren<ParticleSystem>().main;
			cwFirePS = CWBeam.GetComponentInChildren<ParticleSystem>();
			// Light, lens flare and particles begin switched off.
			cwLight.enabled = false;
			cwLensEffect.enabled = false;
			cwFirePS.Stop();
			CWBeam.ChangeColor(Color.red);
			// The beam object is registered with the block's local position and rotation on the
			// construct or subconstruct the block belongs to.
			GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject(new CarriedObjectReference(this, CWBeam.gameObject, LocalPosition, LocalRotation));
			CWBeam.SetWidth(0.1f);
			_ourCaster = new GridCasting(_ourReturn);
		}

		public override void StateChanged(IBlockStateChange change)
		{
			base.StateChanged(change);
			MainConstruct.SchedulerRestricted.FixedUpdate(RunFixedUpdate).Toggle(change);
		}

		private void RunFixedUpdate(ITimeStep obj)
		{
			if (LinkedUp && _pairedCutter != null && _pairedCutter.IsAlive)
			{
				// Pairing needs the partner straight ahead, so the summed absolute offset is the
				// straight distance, e.g. cutters at z 0 and z 5 give 5.
				int gap = (_pairedCutter.LocalPosition - LocalPosition).totalAbsoluteValue;
				CWBeam.gameObject.SetActive(value: true);
				CWBeam.SetRange(gap);
				// The ray is one shorter than the gap, e.g. 4 for a gap of 5.
				_ourReturn.Setup(GameWorldPosition, GameWorldForwards, gap - 1);
				_ourCaster.AllConstructs(StaticConstructablesManager.constructables);
				if (_ourReturn.HitSomething)
				{
					// This read takes the energy (takeIt: true), unlike the width read below, which only
					// looks (takeIt: false).
					LaserRequestReturn cWEnergyAvailable = Node.GetCWEnergyAvailable(true);
					// For example, 30 damage and 4 AP from the node become 300 damage and 40 AP on
					// the block that was hit.
					_ourReturn.FirstHit.BlockHit.ApplyDamage(new LaserDamageDescription(MainConstruct.GunnerReward, cWEnergyAvailable.Damage * _damageMultiplier, cWEnergyAvailable.AP * _apMultiplier));
					CWBeam.LineRenderer.SetPositions(new Vector3[2]
					{
						new Vector3(0f, 0f, -0.5f),
						new Vector3(0f, 0f, _ourReturn.FirstHit.TotalLengthOfRay)
					});
				}
				else
				{
					// With nothing hit, the line spans from half a block behind this cutter to
					// half a block past the partner's centre, e.g. -0.5 to 5.5 for a gap of 5.
					CWBeam.LineRenderer.SetPositions(new Vector3[2]
					{
						new Vector3(0f, 0f, -0.5f),
						new Vector3(0f, 0f, gap + 0.5f)
					});
				}
				// Node damage from 0 to 500 maps linearly onto a width of 0 to 1 and is clamped,
				// e.g. 250 gives 0.5.
				CWBeam.SetWidth(Interp.TwoPointsClamped(0f, 500f, 0f, 1f, Node.GetCWEnergyAvailable(takeIt: false).Damage));
				KillProjectiles(obj, gap);
				// Releases the shared return before the next tick calls Setup on it again.
				_ourReturn.FinishedWithForNow();
			}
			else
			{
				CWBeam.SetRange(0f);
				CWBeam.gameObject.SetActive(value: false);
			}
		}

		/// <summary>
		/// Builds the beam as a segment from this block along its forward axis for range units. A
		/// projectile is damaged when its movement over this step, from position minus velocity
		/// times delta time up to its position, passes within 1 unit of that segment. A quick check
		/// first skips anything farther than ten ranges from the midpoint, e.g. range 5 gives
		/// radius 50, squared 2500. Each hit takes energy from the node again.
		/// </summary>
		private void KillProjectiles(ITimeStep timeStep, float range)
		{
			Vector3 gameWorldPosition = GameWorldPosition;
			Vector3 beamEnd = GameWorldPosition + GameWorldForwards * range;
			Vector3 beamMidpoint = (gameWorldPosition + beamEnd) / 2f;
			float filterRadiusSqr = range * 10f * (range * 10f);
			foreach (Missile missile in Objects.Instance.Missiles.Objects)
			{
				if (!((missile.Position - beamMidpoint).sqrMagnitude >= filterRadiusSqr) && PointsBetweenLines.SegmentToSegment(missile.Position - missile.Rigidbody.velocity * timeStep.DeltaTime, missile.Position, gameWorldPosition, beamEnd) < 1f)
				{
					LaserRequestReturn cWEnergyAvailable = Node.GetCWEnergyAvailable(true);
					missile.ApplyDamage(new LaserDamageDescription(MainConstruct.GunnerReward, cWEnergyAvailable.Damage * _damageMultiplier, cWEnergyAvailable.AP * _apMultiplier));
				}
			}
			CramProjectilePool pool = Pooler.GetPool<CramProjectilePool>();
			foreach (PooledCramProjectile activeShell in pool.ActiveShells)
			{
				// Inactive pooled shells are skipped.
				if (!activeShell.Active)
				{
					continue;
				}
				Vector3 safePosition = activeShell.SafePosition;
				if (!((safePosition - beamMidpoint).sqrMagnitude >= filterRadiusSqr) && PointsBetweenLines.SegmentToSegment(safePosition - activeShell.Velocity * timeStep.DeltaTime, safePosition, gameWorldPosition, beamEnd) < 1f)
				{
					LaserRequestReturn cWEnergyAvailable = Node.GetCWEnergyAvailable(true);
					activeShell.ApplyDamage(new LaserDamageDescription(MainConstruct.GunnerReward, cWEnergyAvailable.Damage * _damageMultiplier, cWEnergyAvailable.AP * _apMultiplier));
				}
			}
		}

		/// <summary>
		/// Joins the node's cutter list and marks the node offensive. It then pairs with the first
		/// listed cutter on the same construct that faces exactly opposite and lies exactly along
		/// this cutter's forward axis, where the normalised offset dotted with forward must equal
		/// 1. Only cutters already in the list are checked, so the one added later makes the link
		/// for both.
		/// </summary>
		public override void FeelerFlowDown(LaserFeeler feeler)
		{
			base.FeelerFlowDown(feeler);
			Node.Cutters.Add(this);
			Node.IsOffensive = true;
			_pairedCutter = null;
			foreach (LaserCutter cutter in Node.Cutters)
			{
				if (!(cutter == this) && cutter.GetConstructableOrSubConstructable() == GetConstructableOrSubConstructable() && !(cutter.LocalForward != -LocalForward) && Vector3.Dot(((Vector3)(cutter.LocalPosition - LocalPosition)).normalized, (Vector3)LocalForward) == 1f)
				{
					_pairedCutter = cutter;
					_pairedCutter._pairedCutter = this;
					break;
				}
			}
		}

		protected override void AppendToolTip(ProTip tip)
		{
			base.AppendToolTip(tip);
			tip.SetSpecial_Name(_locFile.Get("SpecialName", "Laser Cutter"), _locFile.Get("SpecialDescription", "Creates a cutting beam between 2 connected cutters facing each other.") + GetConnectionText());
		}

		public override BlockTechInfo GetTechInfo()
		{
			return base.GetTechInfo().AddStatement(_locFile.Get("TechInfo_UsesContinuous", "Uses Continuous Wave laser energy to produce damage, not Q-Switched (pulsed) laser energy")).AddStatement(_locFile.Format("TechInfo_AppliesMoreUsingCombiner", "Applies x{0} more damage and x{1} more AP than a when fired from a laser combiner.", _damageMultiplier, _apMultiplier)).AddStatement(_locFile.Get("TechInfo_HitsMissiles", "Does hit missiles flying through its path"));
		}

		public override string GetConnectionInstructions()
		{
			return _locFile.Get("Return_Connect", " Connect to a laser connector block, laser transceiver or check your placement orientation.");
		}
	}
	/// <summary>
	/// Registers two profiles under a "Lasers" group. The properties stay null until OnAdd runs.
	/// </summary>
	public class LaserProfiler : AbstractModule<LaserProfiler>
	{
		public IProfile LaserFire
		{
			get;
			private set;
		}

		public IProfile LamsFire
		{
			get;
			private set;
		}

		public override void OnAdd(IProfileCollection collection)
		{
			Grouping grouping = new Grouping(collection, "Lasers");
			LaserFire = new BasicProfileInDefault(collection, grouping, "Laser Fire");
			LamsFire = new BasicProfileInDefault(collection, grouping, "LAMS Fire");
		}
	}
}
