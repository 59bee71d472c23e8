/*
 * Traces laser beams through constructs, shields, avatars, missiles, balloons and terrain, applies
 * damage hit by hit, and returns the world point where each beam ends. Fire calls DamageSection up
 * to four times, raising the surface cap to 10, 20, 30 and then 40; it stops as soon as a pass
 * reports that no further pass is needed. HitMissile aims one beam at a single projectile and is
 * blocked by the firing construct itself. Both paths reuse one GridCasting instance, which each
 * call reconfigures with Setup. The static helpers turn smoke, shields, defence sums and speed
 * into beam modifiers. Avatars, missiles and extra terrain checks are off until SetTypes turns
 * them on.
 */
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Id;
using SeltaVel.Core.Intersections;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.GridCasts;
using SeltaVel.GridCasts.Interfaces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Special.InfoStore;
using SeltaVel.Ui.Tips;
using Ftd;
using UnityEngine;
using SeltaVel.Ftd.Obscuration_System;

public class LaserDamageHelper
{
	/// <summary>
	/// Number of surfaces one cast may record; Fire multiplies it by the pass number.
	/// </summary>
	private const int SURFACES_TO_CHECK = 10;

	public static ILocFile _locFile;

	/// <summary>
	/// Clamps info.Range in DamageSection; at infinity, info.Range alone sets the reach.
	/// </summary>
	public float RangeLimit { get; set; } = float.PositiveInfinity;


	public float DamageMultiplier { get; set; } = 1f;


	public float ApMultiplier { get; set; } = 1f;


	private bool _hitAvatars;

	private bool _hitTerrain;

	private bool _hitMissilesAndCrams;

	private readonly AudioClipDefinition _audioDefinition;

	/// <summary>
	/// Reused by every cast on this helper, so two casts on the same instance must not overlap.
	/// </summary>
	private readonly GridCasting _ourCaster = new GridCasting();

	static LaserDamageHelper()
	{
		_locFile = Loc.GetFile("Laser_DamageHelper");
	}

	public LaserDamageHelper()
	{
		_audioDefinition = Configured.i.AudioClips.Find("Laser Impact", out var found);
	}

	public void SetTypes(bool hitPlayers, bool hitMissilesAndCrams, bool hitTerrain = true)
	{
		_hitTerrain = hitTerrain;
		_hitAvatars = hitPlayers;
		_hitMissilesAndCrams = hitMissilesAndCrams;
	}

	/// <summary>
	/// The beam is first cast against the firing construct, and if it hits that construct it ends
	/// at p1 with no damage. Otherwise it is tested against the target's bounding cuboid. Damage is
	/// applied only off clients. The method returns the impact point, or the point at full range on
	/// a miss.
	/// </summary>
	public Vector3 HitMissile(Vector3 p1, Vector3 dir, LaserRequestReturn info, IDamageLogger gunner, IAllConstructBlock myC, IProjectile target)
	{
		_ourCaster.Setup(p1, dir, info.Range, SURFACES_TO_CHECK, countStartingPoint: false);
		GridCastReturn gridCastReturn = _ourCaster.OneConstruct((ICastableParent)myC);
		if (gridCastReturn.HitSomething)
		{
			gridCastReturn.FinishedWithForNow();
			return p1;
		}
		ObjectCasting.Projectile(gridCastReturn, target, new RayCuboidIntersection());
		if (gridCastReturn.HitSomething)
		{
			Vector3 inPointGlobal = gridCastReturn.FirstHit.InPointGlobal;
			if (Net.NetworkType != NetworkType.Client)
			{
				LaserDamageDescription force = new LaserDamageDescription(gunner, info.GetDamage(p1, inPointGlobal), info.AP);
				gridCastReturn.FirstHit.DamageableObject.ApplyDamage(force);
			}
			gridCastReturn.FinishedWithForNow();
			return inPointGlobal;
		}
		return p1 + dir * info.Range;
	}

	/// <summary>
	/// Adds up the Amount of every smoke volume whose SafePosition lies within its Radius of the
	/// A–B line, as measured by DistancePointLine. The own-smoke message is raised at most once per
	/// call, and only when both the smoke and the lasing team are the local team.
	/// </summary>
	public static float TotalSmokeBetweenPoints(Vector3 A, Vector3 B, ObjectId TeamDoingLasing)
	{
		bool hitsOwnSmoke = false;
		float totalSmoke = 0f;
		for (int i = 0; i < SmokeVolume.Smokes.Count; i++)
		{
			SmokeVolume smokeVolume = SmokeVolume.Smokes[i];
			if (PointLineIntersections.DistancePointLine(smokeVolume.SafePosition, A, B) < smokeVolume.Radius)
			{
				totalSmoke += smokeVolume.Amount;
				if (smokeVolume.DeployingTeam == GAME_STATE.MyTeam && TeamDoingLasing == GAME_STATE.MyTeam)
				{
					hitsOwnSmoke = true;
				}
			}
		}
		if (hitsOwnSmoke)
		{
			InfoStore.Add(_locFile.Get("Info_HittingOwnSmoke", "One of your lasers or cameras is hitting your own smoke!"));
		}
		return totalSmoke;
	}

	public static float ShieldEffectStrength(float shieldDrive)
	{
		return shieldDrive * LaserConstants.ShieldSmokeEquivalent;
	}

	/// <summary>
	/// Computes 3 divided by the cube root of the sum, capped at 1. Any sum up to 27 gives 1, and
	/// 216 gives 3/6 = 0.5. A sum of 0 gives 3/0 = infinity, which the cap turns into 1.
	/// </summary>
	public static float APMultiplierForDefenseStrength(float defenseStrengthSum)
	{
		return Mathf.Min(1f, 3f / Mathf.Pow(defenseStrengthSum, 1f / 3f));
	}

	/// <summary>
	/// Returns 1 at or below the threshold, then B/(B+excess). The multiplier halves once the
	/// excess speed equals BaseSmokeSpeedReduction.
	/// </summary>
	public static float SmokeStrengthSpeedMultiplier(float speed)
	{
		float excessSpeed = Mathf.Max(0f, speed - LaserConstants.SmokeStrengthSpeedThreshold);
		return LaserConstants.BaseSmokeSpeedReduction / (LaserConstants.BaseSmokeSpeedReduction + excessSpeed);
	}

	/// <summary>
	/// Each pass recasts from p1 with a larger cap, and only the last pass's end point is returned.
	/// The loop always runs at least once, so the initial zero vector is never returned.
	/// </summary>
	public Vector3 Fire(Vector3 p1, Vector3 dir, LaserRequestReturn info, IDamageLogger gunner)
	{
		Vector3 result = Vector3.zero;
		for (int i = 1; i < 5; i++)
		{
			result = DamageSection(p1, dir, info, gunner, i * SURFACES_TO_CHECK, out var shouldContinue);
			if (!shouldContinue)
			{
				break;
			}
		}
		return result;
	}

	protected Vector3 DamageSection(Vector3 p1, Vector3 dir, LaserRequestReturn info, IDamageLogger gunner, int surfacesToCheck, out bool shouldContinue)
	{
		shouldContinue = false;
		// End point at the clamped range, returned unchanged when nothing is hit.
		Vector3 point = p1 + dir * Mathf.Min(info.Range, RangeLimit);
		_ourCaster.Setup(p1, dir, Mathf.Min(info.Range, RangeLimit), surfacesToCheck, countStartingPoint: false);
		GridCastReturn gridCastReturn = _ourCaster.AllConstructs(StaticConstructablesManager.constructables);
		ObjectCasting.ShieldsQuick(gridCastReturn, (ShieldProjector t) => true);
		gridCastReturn.Sort();
		if (_hitAvatars)
		{
			ObjectCasting.Avatars(gridCastReturn);
		}
		if (_hitMissilesAndCrams)
		{
			ObjectCasting.MissilesAndCrams(gridCastReturn);
		}
		ObjectCasting.Balloons(gridCastReturn);
		// Sorts again so that avatar, missile and balloon hits fall into order alongside construct
		// and shield hits.
		gridCastReturn.Sort();
		// With no object hits, terrain is always checked to full range. With hits, terrain is
		// checked only up to the first hit, and only if _hitTerrain is set. Terrain found first
		// ends the beam there and deals no damage.
		if (!gridCastReturn.HitSomething)
		{
			TerrainHit terrainHit = TerrainCast.CheckPath(p1, dir, Mathf.Min(info.Range, RangeLimit));
			if (terrainHit.Hit)
			{
				gridCastReturn.FinishedWithForNow();
				return ProcessTerrainHit(terrainHit);
			}
		}
		else if (_hitTerrain)
		{
			TerrainHit terrainHit = TerrainCast.CheckPath(p1, dir, gridCastReturn.FirstHit.TotalLengthOfRay);
			if (terrainHit.Hit)
			{
				gridCastReturn.FinishedWithForNow();
				return ProcessTerrainHit(terrainHit);
			}
		}
		Vector3 from = p1;
		float maxSmoke = 0f;
		bool isFirstHit = true;
		// Smoke is measured from p1 to each hit, and info only ever keeps the largest value.
		// Damage is computed from the previous hit point (from) to this one. The first hit also
		// triggers the sound and the flash.
		foreach (GridCastHit sortedHit in gridCastReturn.SortedHits)
		{
			Vector3 inPointGlobal = sortedHit.InPointGlobal;
			Vector3 pointA = p1;
			Vector3 pointB = inPointGlobal;
			ObjectId factionId = gunner?.FactionId ?? ObjectId.AnIdWithNoLinkage;
			float smoke = TotalSmokeBetweenPoints(pointA, pointB, factionId);
			if (smoke > maxSmoke)
			{
				info.SetSmoke(smoke);
				maxSmoke = smoke;
			}
			if (isFirstHit)
			{
				if (_audioDefinition != null)
				{
					Pooler.GetPool<AdvSoundManager>().PlaySound(new SoundRequest(_audioDefinition, inPointGlobal)
					{
						Priority = SoundPriority.MediumImportant,
						Volume = 0.4f
					});
				}
				FlashPool.ActivateLaserPulseHere(inPointGlobal, 3f);
				isFirstHit = false;
			}
			point = sortedHit.InPointGlobal;
			// Clients only follow the end point and never apply damage.
			if (Net.IsClient)
			{
				continue;
			}
			LaserDamageDescription laserDamageDescription = new LaserDamageDescription(gunner, info.GetDamage(from, inPointGlobal), info.AP);
			// Shields take no damage here. A stronger shield only raises info's shield value,
			// using the same sort of comparison as the smoke value.
			if (sortedHit.HitSource == HitSource.Shield)
			{
				float shieldStrength = ShieldEffectStrength(((ShieldProjector)sortedHit.BlockHit).CurrentStrength);
				if (shieldStrength > info.ShieldStrength)
				{
					info.SetShield(shieldStrength);
				}
			}
			else
			{
				sortedHit.DamageableObject.ApplyDamage(laserDamageDescription);
			}
			// info.Damage is overwritten with the description's DamagePotential after the hit.
			// Once that reaches exactly zero, the beam stops at this hit.
			info.Damage = laserDamageDescription.DamagePotential;
			from = inPointGlobal;
			if (laserDamageDescription.DamagePotential == 0f)
			{
				gridCastReturn.FinishedWithForNow();
				return point;
			}
		}
		// Another pass is useful only when this pass filled its cap, since further surfaces may
		// lie beyond it. For example, with a cap of 10, 10 hits and 50 damage left, Fire runs
		// again with a cap of 20.
		shouldContinue = gridCastReturn.HitCount >= surfacesToCheck && info.Damage > 1f && Net.NotClient;
		gridCastReturn.FinishedWithForNow();
		return point;
	}

	/// <summary>
	/// Plays the impact sound at ESSENTIAL priority and flashes at the terrain point, then returns
	/// that point without dealing damage.
	/// </summary>
	protected Vector3 ProcessTerrainHit(TerrainHit terrainHit)
	{
		if (_audioDefinition != null)
		{
			Pooler.GetPool<AdvSoundManager>().PlaySound(new SoundRequest(_audioDefinition, terrainHit.GlobalHitPoint)
			{
				Priority = SoundPriority.ESSENTIAL,
				Volume = 0.4f
			});
		}
		FlashPool.ActivateLaserPulseHere(terrainHit.GlobalHitPoint, 3f);
		return terrainHit.GlobalHitPoint;
	}
}
