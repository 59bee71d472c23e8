/*
 * A blockless target for qualification tests that presents itself to sensors and targeting as a
 * targetable object. Every detection assessment returns the same fixed strength whatever the
 * direction. It reports constant block count and heat, and takes its position, rotation and
 * velocity from the threaded game object base. It joins the universal target list on Awake and
 * leaves it on destroy. It carries a weapon systems component whose gunner reward is a
 * UselessDamageLogger.
 */
using System.Linq;
using Assets.Scripts.Persistence;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.GridCasts;
using SeltaVel.GridCasts.Interfaces;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;


public class SyntheticTarget : ThreadedGameObject,I_Targetable
{
	public TestUnitWeaponSystems Weapons { get; set; }

	public static ILocFile _locFile;

	public Vector3 TrueVelocity => Velocity;

	/// <summary>
	/// Loads the localisation file once, before the type is first used, so GetName never has to
	/// look it up.
	/// </summary>
	static SyntheticTarget()
	{
		_locFile = SeltaVel.Localisation.Loc.GetFile("Qualification_SyntheticTarget");
	}

	public string GetName()
	{
		return _locFile.Get("Return_SyntheticTarget", "Synthetic Target", true);
	}

	public Quaternion Rotation => SafeRotation;

	public Vector3 CentreOfMass
	{
		get { return myTransform.position; }
	}
	public int GetNumberAliveBlocks()
	{
		return 100;
	}

	public float GetHeatMetric(Vector3 positionOfSensor)
	{
		return 10000;
	}

	public IPositionReturn GetRandomChildPositionGetter()
	{
		return new PositionReturnThreadedGameObject(this);
	}
	/// <summary>
	/// Looked up on every call, so the team follows whichever non-player faction is first active at
	/// that moment.
	/// </summary>
	public SeltaVel.Core.Id.ObjectId GetTeam()
	{
		return InstanceSpecification.i.GetFirstActiveNonPlayerFaction();
	}

	public bool GetTeamProtected()
	{
		return true;
	}

	public enumTargetableType GetTargetableType()
	{
		return enumTargetableType.SyntheticTarget;
	}


	public Vector3 Velocity => SafeVelocity;

	/// <summary>
	/// No point is ever reported inside this target.
	/// </summary>
	public bool InBoundsGlobal(Vector3 p)
	{
		return false;
	}

	IDamageLogger _gunnerReward;

	/// <summary>
	/// base.Awake runs first, then the target registers itself. The weapons component is created at
	/// runtime and given the gunner reward before Awake returns.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		Objects.Instance.UniversalTargets.Add(this);
		var damageReward = new UselessDamageLogger();
		_gunnerReward = damageReward;
		Weapons = gameObject.AddComponent<TestUnitWeaponSystems>();
		
		Weapons.GunnerReward = _gunnerReward;
		var enemyFactionId = FactionSpecifications.i.Factions.LastOrDefault().Id;
			
	}

	/// <summary>
	/// Removing itself here keeps the universal target list from holding a destroyed object.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();
		Objects.Instance.UniversalTargets.Remove(this);
	}

	/// <summary>
	/// Every synthetic target reports the same id, 1.
	/// </summary>
	public int UniqueId => 1;


	/// <summary>
	/// Each of these assessments returns strength 10000 with the caller's range and factor,
	/// ignoring the direction.
	/// </summary>
	public Pdet AssessVisibleBand(Vector3 dir, float range, float detectionFactor)
	{
		return new Pdet(10000,range,detectionFactor);
	}

	public Pdet AssessActiveRadar(Vector3 dir, float range, float detectionFactor)
	{
		return new Pdet(10000,range,detectionFactor);
	}

	public Pdet AssessPassiveRadar(Vector3 dir, float range, float detectionFactor)
	{
		return new Pdet(10000,range,detectionFactor);
	}

	public Pdet AssessIrBand(Vector3 dir, float range, float detectionFactor)
	{
		return new Pdet(10000,range,detectionFactor);
	}

	public Pdet AssessActiveSonar(Vector3 dir, float range, float detectionFactor)
	{
		return new Pdet(10000,range,detectionFactor);
	}

	public Pdet AssessPassiveSonar(Vector3 dir, float range, float detectionFactor)
	{
		return new Pdet(10000,range,detectionFactor);
	}

	public Pdet AssessWirelessSnooping(Vector3 dir, float range, float detectionFactor)
	{
		return new Pdet(10000,range,detectionFactor);
	}
}
