using Ftd;
using SeltaVel.Blocks.BlockBaseClass;
using SeltaVel.Blocks.Weapons.Uis;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Recursion;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.Weapons;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;

/// <summary>
/// Firing piece (lens) of a particle cannon. Each of its connection points starts one pipe arm;
/// the arms charge with energy over the charge time and each valid arm fires its own beam.
/// Balancing numbers live in ParticleCannonConstants.
/// </summary>
public class ParticleCannon : ConstructableWeapon, IGoverningBlock<ParticleCannonNode>
{
	public static ILocFile _locFileCannon = Loc.GetFile("PAC_Cannon");

	// Placeholder chosen here: the beam is laid out in ParticleCannonEffect.Segments segments of this
	// many metres, so it reaches past the 4 km of the longest range shown in the UI.
	private const float BeamDistancePerSegment = 50f;

	private float _damageFactor;

	private float _attenuation;

	protected Vector3 _direction = Vector3.zero;

	public ParticleCannonNode Node { get; set; }

	public INode NodeInterface => Node;

	// Placeholder id chosen here: WeaponData uses 2u and the melee lens's own data 0u.
	public ParticleCannonData ParticleData { get; } = new ParticleCannonData(1u);

	public virtual ParticleCannonConnectionPoint[] Connections { get; } = new ParticleCannonConnectionPoint[]
	{
		new ParticleCannonConnectionPoint(new Vector3i(0, 0, -1), Vector3i.back)
	};

	// Placeholder chosen here: the field of fire of the lenses that do not set their own.
	public virtual float HorizontalFieldOfFire => 15f;

	public virtual float VerticalFieldOfFire => 15f;

	public virtual float HorizontalFocusFactor => 1f;

	public virtual float VerticalFocusFactor => 1f;

	public virtual float BaseDamageMultiplier => 1f;

	public virtual float BaseAttenuationMultiplier => 1f;

	public virtual int ShotsPerArm => 1;

	public virtual bool IsMelee => false;

	public override bool IsAmmoRestriction { get; } = false;

	public override bool IsEnergyRestriction { get; } = true;

	// Change log: "PAC charge time is now saved/loaded properly".
	protected override bool IsSaveReloadTime => true;

	/// <summary>
	/// Damage per unit of energy of the whole cannon, before each arm's own factor. Refreshed by
	/// UpdateDamage.
	/// </summary>
	public float DamageFactor => _damageFactor;

	/// <summary>
	/// Loss of damage per kilometre of range, before each arm's own factor. Refreshed by
	/// UpdateDamage.
	/// </summary>
	public float Attenuation => _attenuation;

	/// <summary>
	/// Overclocking raises damage linearly but energy use with its square, so damage per energy
	/// falls as 1/overclock.
	/// </summary>
	public float OverclockEnergyUseFactor => ParticleData.OverClocking.Us * ParticleData.OverClocking.Us;

	public override void ItemSet()
	{
		base.ItemSet();
		_reloadTime = ParticleCannonConstants.DefaultReloadTime;
		WeaponData.SavedReloadTime.AlterDefault(ParticleCannonConstants.DefaultReloadTime);
		UpdateDamage();
	}

	public override void WeaponStart()
	{
		base.WeaponStart();
		ParticleData.SetChangeAction(UpdateDamage);
		UpdateDamage();
	}

	/// <summary>
	/// Placeholder formula chosen here: the damage/attenuation slider trades damage for range,
	/// higher focus costs damage, and overclocking multiplies damage.
	/// </summary>
	protected virtual float GetDamageFactor()
	{
		float focusFactor = 1.5f - ParticleData.Focus.Us / 100f;
		return BaseDamageMultiplier * (0.5f + ParticleData.DamageAndAttenuation.Us) * focusFactor * ParticleData.OverClocking.Us;
	}

	public void UpdateDamage()
	{
		_damageFactor = GetDamageFactor();
		_attenuation = BaseAttenuationMultiplier * ParticleData.DamageAndAttenuation.Us;
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<ParticleCannonNodeSet>().AddSender(this);
			MainConstruct.iBlockTypeStorage.ParticleCannonStore.Add(this);
		}
		if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<ParticleCannonNodeSet>().RemoveSender(this);
			MainConstruct.iBlockTypeStorage.ParticleCannonStore.Remove(this);
		}
	}

	/// <summary>
	/// One arm for each connection point; each arm's feeler starts at the pipe on its connection
	/// point and flows along the pipes from there.
	/// </summary>
	public override void SendOutAFeeler<TNode, TFeeler, TConnectedType>(IStack<ICall<TNode, TFeeler, TConnectedType>> stack, TFeeler feeler)
	{
		IAllConstructBlock construct = GetConstructableOrSubConstructable();
		feeler.propagatingBlock = this;
		stack.AddToStack(new AfterEverythingCall<TNode, TFeeler, TConnectedType>(feeler));
		Node.InitArms(Connections.Length);
		for (int i = 0; i < Connections.Length; i++)
		{
			ParticleCannonConnectionPoint connection = Connections[i];
			Vector3i point = connection.GetLocalPosition(this);
			BlockComponent<TNode, TFeeler, TConnectedType> component = construct.AllBasicsRestricted.GetAliveTypeInItemGroupViaLocalPosition<BlockComponent<TNode, TFeeler, TConnectedType>>(point, GetBlockType());
			if (component != null)
			{
				stack.AddToStack(new InitialCallParticleCannon<TNode, TFeeler, TConnectedType>(this, component, feeler, connection.direction, LocalRotation * connection.direction, point, i));
			}
		}
	}

	/// <summary>
	/// The target must lie within the horizontal and vertical fields of fire (scaled by the field
	/// of fire setting) of the block's forward; otherwise the cannon points forward and cannot fire.
	/// </summary>
	public override void WeaponCheckDirection(WeaponStatusReturn WSR)
	{
		Vector3 direction = WSR.GetDirectionFromHere(GetFirePoint(0f));
		Vector3 local = Quaternion.Inverse(GameWorldRotation) * direction;
		float horizontalAngle = Mathf.Abs(Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg);
		float verticalAngle = Mathf.Abs(Mathf.Atan2(local.y, local.z) * Mathf.Rad2Deg);
		float fieldOfFire = ParticleData.FieldOfFire.Us / 100f;
		if (horizontalAngle < HorizontalFieldOfFire * fieldOfFire && verticalAngle < VerticalFieldOfFire * fieldOfFire)
		{
			_direction = direction;
			canFire = true;
		}
		else
		{
			_direction = GameWorldForwards;
			canFire = false;
		}
	}

	public override Vector3 GetFireDirection()
	{
		return (_direction == Vector3.zero) ? GameWorldForwards : _direction;
	}

	/// <summary>
	/// Each valid arm fires ShotsPerArm beams with the energy it charged over the charge time. A
	/// short energy supply lowers the damage of every beam in proportion.
	/// </summary>
	public override void WeaponFire(FiredMunitionReturn FMR)
	{
		if (!canFire && !FMR.ForceFire)
		{
			FMR.CantFire(CantFireReason.CantAim);
			return;
		}
		float energyNeeded = TotalEnergyPerShot();
		if (energyNeeded <= 0f)
		{
			FMR.CantFire(CantFireReason.NotEnoughEnergy);
			return;
		}
		float stillNeeded = MainConstruct.GetForce().Energy.TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(energyNeeded);
		float energyFraction = Mathf.Max(0f, energyNeeded - stillNeeded) / energyNeeded;
		FMR.Gunner.EnergyUsage(energyNeeded - stillNeeded);
		UpdateDamage();
		Vector3 firePoint = GetFirePoint(0f);
		Quaternion fireRotation = Quaternion.LookRotation(GetFireDirection());
		for (int i = 0; i < Node.Arms.ArmCount; i++)
		{
			ParticleCannonArm arm = Node.Arms.Arms[i];
			if (!arm.IsValid)
			{
				continue;
			}
			float damage = GetDamage(GetEnergyUsed(i, false), i, false) * energyFraction;
			for (int j = 0; j < ShotsPerArm; j++)
			{
				ParticleCannonEffect effect = R_Blocks.ParticleCannonParticle.InstantiateACopy(firePoint, fireRotation);
				effect.HorizontalFocus = ParticleData.Focus.Us * HorizontalFocusFactor;
				effect.VerticalFocus = ParticleData.Focus.Us * VerticalFocusFactor;
				effect.Range0Damage = damage;
				effect.Attenuation = Attenuation * arm.AttenuationFactor;
				effect.DistancePerSegment = BeamDistancePerSegment;
				effect.m_BaseColor = ParticleData.Color.Us;
				effect.ParticleType = ParticleData.ParticleType.Us;
				effect.RenderAndRun(FMR.Gunner, UnityEngine.Random.Range(0, int.MaxValue));
			}
		}
		FMR.Fired();
	}

	/// <summary>
	/// Energy the given arm charges over the charge time; unless wholeArm is set, that energy is
	/// split between the arm's shots.
	/// </summary>
	public float GetEnergyUsed(int armIndex, bool wholeArm)
	{
		float energy = Node.Arms.Arms[armIndex].EnergyPerSec() * ReloadTime;
		return wholeArm ? energy : energy / ShotsPerArm;
	}

	public float GetDamage(float energy, int armIndex, bool ignoreDamageTypeMultiplier)
	{
		return Node.Arms.Arms[armIndex].GetDamage(energy, ignoreDamageTypeMultiplier);
	}

	public float TotalEnergyPerShot()
	{
		float total = 0f;
		if (Node == null || Node.Arms == null)
		{
			return total;
		}
		for (int i = 0; i < Node.Arms.ArmCount; i++)
		{
			if (Node.Arms.Arms[i].IsValid)
			{
				total += GetEnergyUsed(i, true);
			}
		}
		return total;
	}

	public float TotalDamagePerShot(bool ignoreDamageTypeMultiplier)
	{
		float total = 0f;
		if (Node == null || Node.Arms == null)
		{
			return total;
		}
		for (int i = 0; i < Node.Arms.ArmCount; i++)
		{
			if (Node.Arms.Arms[i].IsValid)
			{
				total += GetDamage(GetEnergyUsed(i, true), i, ignoreDamageTypeMultiplier);
			}
		}
		return total;
	}

	/// <summary>
	/// Damage per energy averaged across all arms, without the particle type's multiplier.
	/// </summary>
	public float DamagePerEnergy()
	{
		float energy = TotalEnergyPerShot();
		return (energy > 0f) ? (TotalDamagePerShot(true) / energy) : 0f;
	}

	public override float GetPowerUsed()
	{
		float total = 0f;
		if (Node == null || Node.Arms == null)
		{
			return total;
		}
		for (int i = 0; i < Node.Arms.ArmCount; i++)
		{
			if (Node.Arms.Arms[i].IsValid)
			{
				total += Node.Arms.Arms[i].EnergyPerSec();
			}
		}
		return total;
	}

	/// <summary>
	/// Damage per second turned into a firepower score by the damage type's baseline.
	/// </summary>
	public override float GetFirePower()
	{
		if (ReloadTime <= 0f)
		{
			return 0f;
		}
		float damagePerSecond = TotalDamagePerShot(false) / ReloadTime;
		switch (ParticleData.ParticleType.Us)
		{
		case ParticleType.Emp:
			return FirepowerHandler.GetEmpPower(damagePerSecond);
		case ParticleType.Explosive:
			return FirepowerHandler.GetExplosivePowerFromScaledDamage(damagePerSecond);
		case ParticleType.Piercing:
			return FirepowerHandler.GetParticlePower(damagePerSecond, ParticleCannonConstants.PiercingAp);
		default:
			return FirepowerHandler.GetThumpPower(damagePerSecond, ParticleCannonConstants.ImpactAp);
		}
	}

	public string GetArmTypeText(ParticleCannonArm arm)
	{
		if (arm.HasPort)
		{
			return _locFileCannon.Get("ArmType_Port", "Input port");
		}
		if (arm.HasTerminator)
		{
			return _locFileCannon.Get("ArmType_Terminated", "Terminated");
		}
		return _locFileCannon.Get("ArmType_Faulty", "Not terminated");
	}

	/// <summary>
	/// The cannon's headline numbers, shown on its own tooltip and on the tooltips of its pipes.
	/// </summary>
	public void AppendBaseStats(ProTip tip, int width)
	{
		tip.Add(new ProTipSegment_TextAdjustable(width, _locFileCannon.Format("Tip_Firepower", "Firepower: <<{0}>>", Rounding.R2(GetFirePower()))), Position.Middle);
		tip.Add(new ProTipSegment_TextAdjustable(width, _locFileCannon.Format("Tip_EnergyPerSecond", "Energy/sec: <<{0}>>", Rounding.R1(GetPowerUsed()))), Position.Middle);
		tip.Add(new ProTipSegment_TextAdjustable(width, _locFileCannon.Format("Tip_ChargeTime", "Charge time: <<{0}>> seconds", Rounding.R1(ReloadTime))), Position.Middle);
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		AppendBaseStats(tip, 500);
	}

	public override void Secondary(Transform T)
	{
		base.Secondary(T);
		new PacUi(this).ActivateGui(GuiActivateType.Secondary);
	}
}
