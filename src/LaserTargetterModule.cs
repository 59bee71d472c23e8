/*
 * Works out fuse timing and altitude quotes for a cannon laser targeter. A target comes either
 * from PointInThisDirection, which grid-casts up to 5000 m and keeps a first hit on another
 * construct, or from SetTarget. Update leads the aim point by the target's velocity over the
 * estimated flight time, stores that time as a fuse-time quote, and, when no altitude quote is
 * live, sets a high or low one from the led height. Update quotes are valid for 0.5 s, and a new
 * fuse time is computed only when the old quote is missing or expired.
 */
using System;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.GridCasts;
using SeltaVel.Localisation.Widgets;
using UnityEngine;

public class LaserTargetterModule : PrototypeSystem
{
	public Func<bool> fnIsAlive;

	/// <summary>
	/// Read without a null check in the cast, SetAltitude and Update, so it must be set before any
	/// of them runs.
	/// </summary>
	public IPositionReturn fnPosition;

	public IMainConstructBlock OurC;

	[LocalSliderScraped(0u, "###APS_CannonLaserTargeter.Attribute_SafetyDistance", "Safety distance {0}m", "The safety distance is the difference in altitude between us and our target required before we set an altitude based fuse", 0f, 200f, 0.1f, 50f)]
	public VarFloatClamp AltOffsetForFuseSetting
	{
		get;
		set;
	} = new VarFloatClamp(50f, 0f, 200f, NoLimitMode.None);


	[LocalSliderScraped(1u, "###APS_CannonLaserTargeter.Attribute_OffsetTime", "Offset time {0}s", "Set an offset time to systematically blow up before or after your target. Offset times can also be set in the parameter panel of a timed fuse component", -2f, 2f, 0.01f)]
	public VarFloatClamp OffsetTime
	{
		get;
		set;
	} = new VarFloatClamp(0f, -2f, 2f, NoLimitMode.None);


	[LocalSliderScraped(2u, "###APS_CannonLaserTargeter.Attribute_OffsetAlt", "Offset alt {0}m", "Set an offset altitude. When shooting up a negative offset will cause an explosion at a lower altitude. When shooting down a negative offset will cause an explosion at a higher altitude. A negative offset therefore represents an explosion before the target's altitude is reached.", -100f, 100f, 0.1f)]
	public VarFloatClamp OffsetAltitude
	{
		get;
		set;
	} = new VarFloatClamp(0f, -100f, 100f, NoLimitMode.None);


	/// <summary>
	/// Divides distances to give seconds in Update, so it must not be zero.
	/// </summary>
	public float OurProjectileSpeed = 60f;

	private GridCasting _ourGridCaster = new GridCasting();

	public VariableQuote FuseTimeQuote = null;

	public VariableQuote HighAltitudeQuote = null;

	public VariableQuote LowAltitudeQuote = null;

	private GenericTarget<I_Targetable, IPositionReturn> Target = null;

	public LaserTargetterModule(uint uniqueId)
		: base(uniqueId)
	{
	}

	public void PointInThisDirection(Vector3 dir)
	{
		_ourGridCaster.Setup(fnPosition.Position, dir, 5000f, 1, false);
		GridCastReturn gridCastReturn = _ourGridCaster.AllConstructs(StaticConstructablesManager.constructables);
		if (gridCastReturn.HitSomething)
		{
			IMainConstructBlock mainConstruct = gridCastReturn.FirstHit.BlockHit.MainConstruct;
			if (mainConstruct != OurC)
			{
				GridCastHit firstHit = gridCastReturn.FirstHit;
				PositionReturnBlock positionReturnBlock = new PositionReturnBlock(firstHit.BlockHit);
				Target = new GenericTarget<I_Targetable, IPositionReturn>(mainConstruct as MainConstruct, positionReturnBlock);
				Target.fnIsValid = (I_Targetable t, IPositionReturn taim) => t.Exists && taim.Valid;
			}
		}
		// The cast result is released whether or not a target was taken.
		gridCastReturn.FinishedWithForNow();
	}

	public void SetTarget(I_Targetable C, IPositionReturn iPos)
	{
		Target = new GenericTarget<I_Targetable, IPositionReturn>(C, iPos);
		Target.fnIsValid = (I_Targetable t, IPositionReturn taim) => t != null && t.Exists && taim != null && taim.Valid;
	}

	public void SetQuote(float time, float validFor)
	{
		FuseTimeQuote = new VariableQuote(time, validFor);
	}

	public void SetAltitude(float alt)
	{
		if (fnPosition.Valid)
		{
			// E.g. with a 50 m safety distance and a target at 300 m, a shooter below 250 m gets a
			// high-altitude quote, one above 350 m a low one, and one in between neither.
			if (fnPosition.Position.y < alt - (float)AltOffsetForFuseSetting)
			{
				HighAltitudeQuote = new VariableQuote(alt, 0.5f);
			}
			if (fnPosition.Position.y > alt + (float)AltOffsetForFuseSetting)
			{
				LowAltitudeQuote = new VariableQuote(alt, 0.5f);
			}
		}
	}

	public void Update()
	{
		// Skips when there is no valid target or own position, or while the last fuse-time quote
		// is still valid.
		if (Target == null || !Target.IsValid || FuseTimeQuote != null && FuseTimeQuote.IsValid || !fnPosition.Valid)
		{
			return;
		}
		Vector3 velocity = Target.Target.Velocity;
		float distanceToAimpoint = Vector3.Distance(fnPosition.Position, Target.Aimpoint.Position);
		// One-step lead: e.g. 600 m at 60 m/s is 10 s, so a target moving at 20 m/s is led by 200
		// m, and the fuse time becomes the distance to that led point over the same speed.
		Vector3 shiftedAimpoint = Target.Aimpoint.Position + velocity * (distanceToAimpoint / OurProjectileSpeed);
		float time = Vector3.Distance(fnPosition.Position, shiftedAimpoint) / OurProjectileSpeed;
		FuseTimeQuote = new VariableQuote(time, 0.5f);
		if ((HighAltitudeQuote == null || !HighAltitudeQuote.IsValid) && (LowAltitudeQuote == null || !LowAltitudeQuote.IsValid))
		{
			SetAltitude(shiftedAimpoint.y);
		}
	}
}
