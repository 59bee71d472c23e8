/*
 * Turns a particle cannon arm into a melee lens that never fires projectiles: it bends a Bezier
 * beam toward a chosen partner lens and damages whatever that curve passes through. Changes to the
 * settings queue a draw callback that finds the target by id, rebuilds the curve and recolours the
 * effect. Once the block joins the construct, beam logic runs five times per second. It tests its
 * own construct first, then other constructs whose boxes overlap the curve. CheckStatus and
 * StateChanged set IsBeamActive and queue a clear callback when the beam must stop.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Blocks.BlockBaseClass;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Help;
using SeltaVel.Core.Recursion;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.GridCasts;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;
using Ftd;

public class ParticleCannonMeleeLens : ParticleCannon
{
	public static ILocFile _locFile = Loc.GetFile("PAC_MeleeLens");

	private GridCasting _ourCaster = new GridCasting();

	public MeleeLensData Data { get; } = new MeleeLensData(0u);

	private ParticleCannonMeleeLens.DrawCallback _drawingCallback;

	private ParticleCannonMeleeLens.ClearCallback _clearCallback;

	private ParticleCannonArm _arm;

	/// <summary>
	/// Limits how often the beam is tested against its own construct; between ticks that test runs
	/// only if the previous one hit.
	/// </summary>
	private readonly ITicker _ownShipTicker = new Ticker_RealTime(5f);

	/// <summary>
	/// Set after a hit on the own construct and after every redraw, so the next tick tests the own
	/// construct whatever the ticker says.
	/// </summary>
	private bool _hitOwnShipLastFrame = false;

	private CurveWrapper _curve;

	/// <summary>
	/// Gates damage in RunBeamLogic and picks the effect colours in DrawCallback; only CheckStatus
	/// and StateChanged change it.
	/// </summary>
	private bool IsBeamActive;

	private ParticleCannonMeleeEffect _effect;

	/// <summary>
	/// Filled in only by DrawCallback; while it is null, RunBeamLogic does nothing.
	/// </summary>
	private ParticleCannonMeleeLens _target;

	public override float BaseDamageMultiplier => ParticleCannonConstants.MeleeDamageFactor;

	public override bool IsMelee => true;

	/// <summary>
	/// One connection, at the local cell behind the lens and facing backwards.
	/// </summary>
	public override ParticleCannonConnectionPoint[] Connections { get; } = new ParticleCannonConnectionPoint[]
	{
		new ParticleCannonConnectionPoint(new Vector3i(0, 0, -1), Vector3i.back)
	};

	public override Vector3 GetFirePoint(float extraMargin)
	{
		// The fire point sits 0.6 plus the margin ahead of the block along its forward axis.
		return GameWorldPosition + GameWorldForwards * (0.6f + extraMargin);
	}

	public override void ItemSet()
	{
		base.ItemSet();
		// The 0.2 reload matches the 0.2 sec damage period shown in the tech info.
		_reloadTime = 0.2f;
		WeaponData.SavedReloadTime.AlterDefault(0.2f);
		ParticleData.Focus.Us = 10f;
	}

	public override void WeaponStart()
	{
		base.WeaponStart();
		_effect = R_Blocks.ParticleCannonMeleeParticle.InstantiateACopy(GameWorldPosition, GameWorldRotation);
		CarriedObjectReference carriedObjectReference = GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject(new CarriedObjectReference(this, _effect.gameObject, Vector3.zero, Quaternion.identity));
		carriedObjectReference.SetLocalPosition(Vector3.zero);
		carriedObjectReference.SetLocalRotation(Quaternion.identity);
		// The curve starts one block in front of this lens, in construct-local space, so it moves
		// with the construct's game object.
		_curve = new CurveWrapper(GetConstructableOrSubConstructable().GameObject, LocalPosition + LocalForward, LocalRotation, _effect);
		_drawingCallback = new DrawCallback(this);
		_clearCallback = new ClearCallback(this);
		// A change in either the lens settings or the particle data queues a redraw.
		Data.SetChangeAction(OnChange);
		ParticleData.SetChangeAction(OnChange);
	}

	public override void SendOutAFeeler<TNode, TFeeler, TConnectedType>(IStack<ICall<TNode, TFeeler, TConnectedType>> stack, TFeeler feeler)
	{
		base.SendOutAFeeler(stack, feeler);
		// Caches the first arm once the network feeler has passed; until then _arm is null and the
		// beam stays idle.
		_arm = Node.Arms.Arms[0];
	}

	/// <summary>
	/// Zero until the curve has been built, so the length factor in GetDamageFactor depends on the
	/// drawn curve.
	/// </summary>
	public float BeamLength => (_curve != null && _curve.Ready) ? _curve.CurveLength : 0f;

	protected override float GetDamageFactor()
	{
		return base.GetDamageFactor() * ParticleCannonConstants.MeleeBeamLengthDamageFactor(BeamLength);
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			MainConstruct.SchedulerRestricted.RegisterFor5PerSecond(RunBeamLogic);
			// A saved active setting turns the beam back on when the block becomes available.
			if (Data.Active.Us)
			{
				IsBeamActive = true;
			}
			OnChange();
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.SchedulerRestricted.UnregisterFor5PerSecond(RunBeamLogic);
			// Unregisters the tick before clearing, so no beam logic runs on a curve that has been
			// cleared.
			_clearCallback.Enqueue();
		}
	}

	protected void OnChange()
	{
		_drawingCallback.Enqueue();
	}

	private void RunBeamLogic(ITimeStep dt)
	{
		Data.HandleChalkboard(MainConstruct, GameWorldPosition);
		if (!_curve.Ready || _target == null || _arm == null)
		{
			return;
		}
		if (!IsBeamActive)
		{
			return;
		}
		// When this test hits, the early return means no other construct is damaged on this tick.
		if (_ownShipTicker.CheckAndReset() || _hitOwnShipLastFrame)
		{
			_hitOwnShipLastFrame = TryHit(MainConstruct, dt);
			if (_hitOwnShipLastFrame)
			{
				return;
			}
		}
		// Works on a copy so the curve's own box stays in local space; the copy is moved to world
		// space.
		AABB worldBox = _curve.BoundingBox.Duplicate();
		worldBox.UpdateTransform(GetConstructableOrSubConstructable().SafePosition, GetConstructableOrSubConstructable().SafeRotation);
		using (IEnumerator<MainConstruct> enumerator = (from t in StaticConstructablesManager.constructables
		where t != MainConstruct
		select t).GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				MainConstruct otherConstruct = enumerator.Current;
				// The overlap test uses a margin of 2. The loop stops at the first construct that
				// TryHit reports as hit.
				if (otherConstruct.AABB.Intersection(worldBox, 2f) && TryHit(otherConstruct, dt))
				{
					break;
				}
			}
		}
	}

	/// <summary>
	/// Walks the curve segment by segment and grid-casts each one against a single construct. On a
	/// hit it draws energy and applies damage. It returns true unless DoDamage reports more than 1
	/// (piercing overflow), in which case it carries on to the next segment.
	/// </summary>
	private bool TryHit(IMainConstructBlock construct, ITimeStep dt)
	{
		foreach (LineSegment item in _curve.EnumerateGlobalPoints())
		{
			Vector3 segmentStart = item.P1;
			Vector3 segmentVector = item.P2 - item.P1;
			_ourCaster.Setup(segmentStart, segmentVector, segmentVector.magnitude, 10, true);
			_ourCaster.ReturnLightBlocks = false;
			GridCastReturn results = _ourCaster.OneConstruct(construct);
			if (results.HitSomething)
			{
				// The energy actually obtained sets the arm damage, which is then scaled by the
				// damage per energy of the governing block's particle type.
				float energyUsed = UseEnergy(dt);
				float damage = _arm.GetDamage(energyUsed, false);
				Var<ParticleType> particleType = Node.GoverningBlock.ParticleData.ParticleType;
				float finalDamage = damage * ParticleCannonConstants.GetDamagePerEnergy(particleType);
				IDamageLogger damageLogger = WeaponsDamageLogger.Decorate(MainConstruct.GunnerReward);
				damageLogger.EnergyUsage(energyUsed);
				// DoDamage returns 0 except for a piercing hit that reports more than 1. So every
				// other hit ends the sweep here.
				float gettingRewardFromDamageInterpretter = DoDamage(damageLogger, results, finalDamage);
				if (gettingRewardFromDamageInterpretter < 1f)
				{
					results.FinishedWithForNow();
					return true;
				}
			}
			results.FinishedWithForNow();
		}
		return false;
	}

	/// <summary>
	/// Sends damage to the first hit, or to all sorted hits for piercing, according to the
	/// governing particle type. It returns the piercing result only when that exceeds 1, and 0 in
	/// every other case.
	/// </summary>
	private float DoDamage(IDamageLogger gunnerReward, GridCastReturn results, float finalDamage)
	{
		switch (Node.GoverningBlock.ParticleData.ParticleType.Us)
		{
		case ParticleType.Impact:
			ParticleCannonDamageHelper.ApplyThumpDamage(gunnerReward, results.FirstHit, finalDamage);
			break;
		case ParticleType.Explosive:
			ParticleCannonDamageHelper.ApplyExplosiveDamage(gunnerReward, results.FirstHit, finalDamage);
			break;
		case ParticleType.Emp:
			ParticleCannonDamageHelper.ApplyEmpDamage(gunnerReward, results.FirstHit, finalDamage);
			break;
		case ParticleType.Piercing:
		{
			float piercingResult = ParticleCannonDamageHelper.ApplyPiercingDamage(gunnerReward, results.SortedHits, finalDamage);
			if (piercingResult > 1f)
			{
				results.FinishedWithForNow();
				return piercingResult;
			}
			break;
		}
		}
		return 0f;
	}

	private float UseEnergy(ITimeStep dt)
	{
		// Example: 100 energy per second over a 0.2 s step wants 20. If 5 is still needed
		// afterwards, 15 was used. The Max guards against a negative result.
		float energyWanted = _arm.EnergyPerSec() * dt.DeltaTime;
		float stillNeeded = MainConstruct.GetForce().Energy.TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(energyWanted);
		return Mathf.Max(0f, energyWanted - stillNeeded);
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddSpec(_locFile.Get("TechInfo_DamageModifier", "Damage modifier"), string.Format("x{0}", ParticleCannonConstants.MeleeDamageFactor)).AddSpec(_locFile.Get("TechInfo_DamagePeriod", "Damage done every"), string.Format("{0} sec", Rounding.R1(0.2f)));
	}

	public override void WeaponFire(FiredMunitionReturn FMR)
	{
		// The lens always refuses normal firing; it deals damage only through RunBeamLogic.
		FMR.CantFire(CantFireReason.CantAim);
	}

	public override void CheckStatus(IStatusUpdate updater)
	{
		base.CheckStatus(updater);
		// Turns the beam off if the setting went off while it was on, or if the first arm has no
		// terminator.
		if ((!Data.Active.Us && IsBeamActive) || !Node.Arms.Arms[0].HasTerminator)
		{
			IsBeamActive = false;
			_clearCallback.Enqueue();
		}
		if (Data.TargetMeleeLensId.Us >= 0 && _target != null)
		{
			if (_target.IsDeleted)
			{
				// A deleted target also clears the saved id and the active setting, so the lens
				// will not try to restart.
				Data.TargetMeleeLensId.Us = -1;
				Data.Active.Us = false;
			}
			else
			{
				// A destroyed but not deleted target keeps its id. The beam stops, and the return
				// skips the reactivation below.
				if (!_target.IsAlive)
				{
					updater.FlagWarning(this, _locFile.Get("Error_TargetLensDestroyed", "Target melee lens destroyed, beam disabled"));
					if (IsBeamActive)
					{
						IsBeamActive = false;
						_clearCallback.Enqueue();
					}
					return;
				}
				// Turns the beam back on when the setting, terminator and live target all allow
				// it, and redraws it.
				if (Data.Active.Us && !IsBeamActive && Node.Arms.Arms[0].HasTerminator)
				{
					IsBeamActive = true;
					OnChange();
				}
			}
		}
		if (Data.TargetMeleeLensId.Us < 0)
		{
			updater.FlagWarning(this, _locFile.Get("Error_NoTargetLens", "No target melee lens selected"));
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial(UniqueTipType.None, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Particle cannon melee lens") + GetIdForName(true), _locFile.Get("SpecialDescription", "Produces a constant hoop of particle energy that damages anything that gets in the way")));
		tip.SetSpecial(UniqueTipType.PressPower, new ProTipSegment_TextAdjustableRight(500, _locFile.Get("Tip_PressQToChange", "Press <<Q>> to change the melee lens settings")));
		if (IsBeamActive)
		{
			tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_Active", "<<ACTIVE>> (be careful)")), Position.Constant);
		}
		else
		{
			tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_Disabled", "Disabled (safe)")), Position.Constant);
		}
	}

	public override void Secondary(Transform T)
	{
		// The secondary action opens the lens settings UI. BasePacUi gives access to the inherited
		// action.
		new MeleeLensUi(this).ActivateGui(GuiActivateType.Fullscreen);
	}

	public void BasePacUi(Transform T)
	{
		base.Secondary(T);
	}

	/// <summary>
	/// Runs queued. If the stored id does not resolve to a melee lens, nothing changes, so the old
	/// target and curve stay in place.
	/// </summary>
	public class DrawCallback : Callback<ParticleCannonMeleeLens>
	{
		public DrawCallback(ParticleCannonMeleeLens obj) : base(obj){}

		public override void Do()
		{
			MeleeLensData data = _obj.Data;
			ParticleCannonNode node = _obj.Node;
            ParticleCannon particleCannon = _obj.MainConstruct.iBlockTypeStorage.ParticleCannonStore.FindById(data.TargetMeleeLensId.Us);
			if (particleCannon is ParticleCannonMeleeLens)
			{
				ParticleCannonMeleeLens particleCannonMeleeLens = (ParticleCannonMeleeLens)particleCannon;
				_obj._target = particleCannonMeleeLens;
				// The curve ends one block ahead of the target lens. It is shaped by two sets of
				// range, lateral and vertical shifts.
				_obj._curve.CreateBeizer(_obj._target.LocalPosition + _obj._target.LocalForward, _obj._target.LocalRotation, data.ProjectionRange.Us, data.LateralShift.Us, data.VerticalShift.Us, data.ProjectionRange2.Us, data.LateralShift2.Us, data.VerticalShift2.Us);
				_obj._effect.SetActiveColors(_obj.IsBeamActive, node.GoverningBlock.ParticleData.Color);
				// Forces an own-construct test on the next tick, because the new curve may cross
				// the lens's own construct.
				_obj._hitOwnShipLastFrame = true;
				_obj.UpdateDamage();
			}
		}
	}

	public class ClearCallback : Callback<ParticleCannonMeleeLens>
	{
		public ClearCallback(ParticleCannonMeleeLens obj) : base(obj){}

		public override void Do()
		{
			_obj._curve.Clear();
		}
	}
}
