/*
 * Adapts a MainConstruct and its AiNode to IPlatformInterface, so AI modules can read motion,
 * weapons, environment and orders and can issue control requests without touching the construct
 * directly. Most members forward straight to the construct; the node is used only for the
 * engagement target and for movement-mode checks. Order handling branches on MovementType and on
 * flagship status: planet-centre movement uses the construct's own orders, other types use the
 * fleet's orders, and non-flagship ships are sent to their formation slot instead of the order
 * point. The thruster setup methods all go through ExecuteDefaultSetup, which filters the
 * responding modules before applying a PropulsionDefaults callback.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Ai;
using SeltaVel.Ai.ConstructableSpecific;
using SeltaVel.Ai.FormationSpecific;
using SeltaVel.Ai.Targetting;
using SeltaVel.Blocks.BaseClasses;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.ConstructModules;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Returns;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Orders;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Environments;
using SeltaVel.Environments.Specifications;
using SeltaVel.Ftd.Constructs.Modules.All.PartPhysics;
using SeltaVel.Ftd.Constructs.Modules.All.Weapons;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Terrain;
using SeltaVel.Core.Units;
using UnityEngine;
using SeltaVel.Ftd.Constructs;
using SeltaVel.Ftd.Weapons;

namespace SeltaVel.Ai.Interfaces
{
	public class FtdAiWrapper : IPlatformInterface
	{
		public FtdAiWrapper(MainConstruct mainConstruct, AiNode node)
		{
			this._construct = mainConstruct;
			this._node = node;
		}

		public object GetWrappedPlatform()
		{
			return this._construct;
		}

		/// <summary>
		/// Uses the filtered speed rather than a raw per-frame value.
		/// </summary>
		public Speed Speed => new Speed(this._construct.TopSpeedAndAltitude.FilteredSpeed);

		public Angle Roll => new Angle(this._construct.Roll, AngleUnit.Degrees);

		public Angle Pitch => new Angle(this._construct.Pitch, AngleUnit.Degrees);

		public Angle Yaw => new Angle(this._construct.Yaw, AngleUnit.Degrees);
		

		public IWind GetWind()
		{
			return new Wind(WorldSpecification.i.Physics.WindDirectionAndMagnitude);
		}

		public Vector3 Forward => this._construct.SafeForward;

		public Quaternion SafeRotation => this._construct.SafeRotation;

		public bool IsPlayerOverridingControls()
		{
			return this._construct.ControlsRestricted.IsPlayerOverridingControls();
		}

		public bool IsPlayerTeam
		{
			get
			{
				// Compares against GAME_STATE.MyTeam, so this is true for whichever team the local
				// player is on.
				return this._construct.GetTeam() == GAME_STATE.MyTeam;
			}
		}
		

		public ObservationState ObservationState
		{
			get
			{
				// Always reports full observation; nothing about the construct is hidden from the
				// AI.
				return ObservationState.Full;
			}
		}

		public Vector3 CentreOfMass
		{
			get
			{
				return this._construct.CentreOfMass;
			}
		}

		public UniversalFrame FrameForConvertingPathfindingCoords => null;

		/// <summary>
		/// Every order conversion in this class (GetOrderPosAndRot and Orders) uses this main
		/// planet frame.
		/// </summary>
		public UniversalFrame Frame { get { return PlanetList.MainFrame; } }

		public void MakeRequestToCustomTag(string tag, float f)
		{
			this._construct.Controls.MakeRequestToCustomTag(tag, f);
		}

		public void MakeRequest(AiControlType type, float magnitude = 1f)
		{
			// AiControlType converts implicitly to ControlType here; the same conversion appears
			// in GetRequest and SetRequest.
			ControlType controlType = type;
			this._construct.ControlsRestricted.MakeRequest(controlType, magnitude);
		}

		public float GetRequest(AiControlType type)
		{
			ControlType controlType = type;
			// Reads the value from the Last control snapshot, not from a pending request.
			return this._construct.ControlsRestricted.Last.GetInput(controlType);
		}

		public void SetRequest(AiControlType type, float f = 1f)
		{
			ControlType controlType = type;
			this._construct.ControlsRestricted.SetRequest(controlType, f);
		}

		/// <summary>
		/// First resolves the order's point and rotation in Frame. Then, for any type except
		/// PlanetCentre (ConstructPlanetCentre included) on a non-flagship, both outputs are
		/// replaced by the ship's ideal fleet slot: its local offset and rotation are mapped
		/// through the fleet's current position and rotation. In that case the order argument has
		/// no effect on the result.
		/// </summary>
		public void GetOrderPosAndRot(IUniversalTransformReturn order, MovementType type, out Vector3 pointToAimFor, out Quaternion rotationToAimFor)
		{
			rotationToAimFor = order.GetRotationInFrame(Frame);
			pointToAimFor = order.GetGamespacePointOfOrderInThisFrame(Frame);
			if(type != MovementType.PlanetCentre && !_construct.GetForce().IsFlagship)
			{
				pointToAimFor = _construct.GetForce().IdealPositionInFleet.LocalToGlobal(_construct.GetForce().Fleet.CurrentPosition, _construct.GetForce().Fleet.CurrentRotation);
				rotationToAimFor = _construct.GetForce().IdealRotationInFleet.LocalRotationToGlobalRotation(_construct.GetForce().Fleet.CurrentRotation);
			}
		}

		/// <summary>
		/// Only ConstructPlanetCentre is adjusted: p and r are treated as a reference pose and the
		/// ideal fleet offset is placed relative to it. r is never changed, and other types leave p
		/// untouched.
		/// </summary>
		public void AdjustOrderPoint(MovementType orderType, ref Vector3 p, ref Quaternion r)
		{
			if (orderType == MovementType.ConstructPlanetCentre)
			{
				p = this._construct.GetForce().IdealPositionInFleet.LocalToGlobal(p, r);
			}
		}

		public int GetNumberOfWeaponsOnLeft()
		{
			return this._construct.Weaponry.LeftWeapons.Count;
		}

		public int GetNumberOfWeaponsOnRight()
		{
			return this._construct.Weaponry.RightWeapons.Count;
		}

		/// <summary>
		/// Checks run in order. Our own team is always Friendly, even if AttackLogic would say
		/// otherwise. Any other team is Hostile when AttackLogic(ours, theirs) is true and Neutral
		/// otherwise.
		/// </summary>
		public TeamRelationship GetTeamRelationship(ObjectId team)
		{
			ObjectId ourTeam = this._construct.GetTeam();
			TeamRelationship result;
			if (team == ourTeam)
			{
				result = TeamRelationship.Friendly;
			}
			else if (GAME_STATE.AttackLogic(ourTeam, team))
			{
				result = TeamRelationship.Hostile;
			}
			else
			{
				result = TeamRelationship.Neutral;
			}
			return result;
		}

		public float GetLeftFirepower()
		{
			// Sums GetFirePower over the side's weapons; an empty side gives 0.
			return this._construct.Weaponry.LeftWeapons.Sum((ConstructableWeapon x) => x.GetFirePower());
		}

		public float GetRightFirepower()
		{
			return this._construct.Weaponry.RightWeapons.Sum((ConstructableWeapon x) => x.GetFirePower());
		}

		public IVelocities iVelocities
		{
			get
			{
				return this._construct.PartPhysics.iVelocities;
			}
		}

		public float GetTerrainAltitude(Vector3 position)
		{
			return StaticTerrainAltitude.AltitudeForGameWorldPositionInMainFrame(position);
		}

		public bool DeployAllBalloons()
		{
			return this._construct.Interaction.DeployAllBalloons();
		}

		public void SeverAllBalloons()
		{
			this._construct.Interaction.SeverAllBalloons();
		}

		public bool HasBalloonsToDeploy()
		{
			// True when the balloon store holds at least one entry, whatever state those balloons
			// are in.
			return this._construct.BlockTypeStorage.BalloonStore.Count > 0;
		}

		public float GetWaterLevel(Vector3 position)
		{
			// Samples the water surface with the current wave settings, using the accurate query
			// in the main frame.
			SeltaVel.Core.SeaSurface.WaveSettings currentWaveSettings = FtdEnvironmentManager.Instance.GetCurrentWaveSettings();
			return UniMath.Frame(PlanetList.MainFrame).GetWaterHeightAtFramePoint(currentWaveSettings, position, QueryType.Accurate);
		}

		public CollisionWarning GetCollisionWarning()
		{
			return CollisionCheckManager.Instance.WarningManager.GetWarningForObject(this._construct);
		}

		public void BalanceThrusters(bool force)
		{
			this._construct.ThrustersRestricted.BalancedForwards.RecalculateIfNecessaryAndApply(force);
		}

		/// <summary>
		/// PlanetCentre returns the construct's own orders, checking first whether the current
		/// order has been reached. A flagship returns the fleet's orders after the same check. Any
		/// other fleet member returns those same fleet orders without calling AssessOrderReached.
		/// </summary>
		public IOrderInterface Orders(MovementType type, float orderReachedDistance)
		{
			if (type == MovementType.PlanetCentre)
			{
				UniversalOrders<AiAuxPacket> orders = this._construct.Orders;
				orders.AssessOrderReached(this.Frame, orderReachedDistance, true);
				return this._construct.Orders;
			}
			
			if (this._construct.GetForce().IsFlagship)
			{
				UniversalOrders<AuxPacket> fleetOrders = this._construct.GetFleet().Get_I_fleetOrders().Orders;
				fleetOrders.AssessOrderReached(this.Frame, orderReachedDistance, true);
				return fleetOrders;
			}
			return this._construct.GetFleet().Get_I_fleetOrders().Orders;
		}

		public IEnumerable<IProjectileWarning> GetKnownProjectileWarnings()
		{
			return this._construct.MWM.Warnings.Cast<IProjectileWarning>();
		}

		public TargetPositionInfo MainTargetPosition => _node.targetManager.GetTargetPositionInfoForEngagementTarget(false);

		/// <summary>
		/// True only for the vehicle construct type.
		/// </summary>
		public bool NeedsConstantInput => this._construct.GetConstructableType() == enumConstructableTypes.vehicle;

		public bool AreExternalForcesActingOnUs => this._construct.AreAnyExternalForcesActingOnUs();

		public float NavAvoidanceDimension
		{
			get
			{
				// Three times the construct's x extent; a construct 20 wide gives 60.
				return this._construct.AllBasics.GetSize().x * 3f;
			}
		}

		/// <summary>
		/// Modes are tested in this order and the first match wins, so FleetLeader takes precedence
		/// if several modes report true.
		/// </summary>
		public OrderType OrderType
		{
			get
			{
				if (this._node.IsInMode(MovementType.FleetLeader))
				{
					return OrderType.FormationLeader;
				}
				
				if (this._node.IsInMode(MovementType.ConstructPlanetCentre))
				{
					return OrderType.ConstructMoveability;
				}
				
				if (this._node.IsInMode(MovementType.PlanetCentre))
				{
					return OrderType.Origin;
				}
				return OrderType.None;
			}
		}

		public void ResetThrusters()
		{
			ExecuteDefaultSetup(PropulsionDefaults.SetDefaults);
		}

		public void AddDifferentialYaw()
		{
			ExecuteDefaultSetup(PropulsionDefaults.AddDifferentialYaw);
		}

		public void RemoveHoverControl() 
		{
			ExecuteDefaultSetup(PropulsionDefaults.RemoveHoverControl);
		}

		public void RemoveStrafeControl() 
		{
			ExecuteDefaultSetup(PropulsionDefaults.RemoveStrafeControl);
		}


		public void RemoveRollControl() 
		{
			ExecuteDefaultSetup(PropulsionDefaults.RemoveRollControl);
		}

		public void RemovePitchControl() 
		{
			ExecuteDefaultSetup(PropulsionDefaults.RemovePitchControl);
		}

		/// <summary>
		/// Copies the responding modules to a list and then applies the callback only to
		/// AdvRespondingModules that have a non-NULL orientation and whose User type is in
		/// PropulsionDefaults.AutoConfiguredTypes. Every other module is left unchanged.
		/// </summary>
		protected void ExecuteDefaultSetup(System.Action<AdvRespondingModule> callback)
		{
			_construct.Controls.RespondingModules.ToList().ForEach(delegate(RespondingModule I)
			{
				if (I is AdvRespondingModule reaction && reaction.OrientationWithRespectToConstruct != Orientations.NULL
				                                      && PropulsionDefaults.AutoConfiguredTypes.Contains(reaction.User.GetType()))
					callback(reaction);
			});
		}


		/// <summary>
		/// Target of nearly every call in this class; set once in the constructor.
		/// </summary>
		private readonly MainConstruct _construct;

		/// <summary>
		/// Used only for the engagement target and for movement-mode checks.
		/// </summary>
		private readonly AiNode _node;
	}
}
