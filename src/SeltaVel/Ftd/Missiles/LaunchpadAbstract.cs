/*
 * Models one missile launch pad block and the missile it builds and fires. ComponentStart creates
 * the blueprint, the shared mesh, the tubes and the tuning parameters. Each connection pass runs
 * FeelerFlowDown to reset the pad's per-pass state, then SeeFeelerAfterAllConnections to take the
 * hatch, locate the nose and tail gantries and rebuild the blueprint. When firing,
 * WeaponCheckDirection stores the aim direction and sets CanFire, and PrepareAndFireMissile starts
 * each missile along that stored direction, applies ejection forces and plays a launch sound.
 * HandleReloads and ControlHatch use the tubes' reload times to decide when to reload and when the
 * hatch may open.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core;
using SeltaVel.Core.AssetReadWrite.Obj;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Help;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.ImageFinder;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.Missiles;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Editor;
using SeltaVel.Ftd.Missiles.Components;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles
{
	public abstract class LaunchpadAbstract : MissileBlockComponent
	{
		public UIParameterBag parameters { get; set; } = new UIParameterBag(19U);

		public GameTime LastFireTime { get; private set; } = new GameTime();

		public static ILocFile _locFile = Loc.GetFile("Missile_LaunchpadAbstract");
		private HatchAbstract _hatch;
		/// <summary>
		/// Kept after firing so ControlHatch can hold the hatch open until this missile reports it
		/// has cleared the pad.
		/// </summary>
		private Missile _lastFiredMissile;
		/// <summary>
		/// Written by WeaponCheckDirection and read by PrepareAndFireMissile, so a missile starts
		/// on the last aim direction that was checked.
		/// </summary>
		private Vector3 _lastDirection;
		private MissileMeshBuilder _meshBuilder;
		/// <summary>
		/// One mesh shared by every missile that CreateMissile makes here; it is destroyed and
		/// nulled when the block is permanently removed.
		/// </summary>
		private SafeMeshChunk _sharedMesh;
        public new MissileBlockLuaTransceiver LuaTransceiver;

		protected override int ConnectionType { get => 0; }
		protected abstract MissileConnectionTypes LauncherConnectionType { get; }

		public BuildMeshCallback _buildMeshCallback;

		public abstract MissileSize Size { get; }
		protected abstract List<MissileTube> GetMissileTubes();
		public MissileBlueprint MissileBlueprint { get; private set; }
		public List<MissileTube> MissileTubes { get; private set; }
		public MissileBlueprintBuilder BlueprintBuilder { get; private set; }
		public int EjectorAddOns { get; set; }
        public bool CanFire { get; private set; }
        public bool HasMissingGantry { get; private set; }
		public Vector3 NosePosition { get; private set; }
		public Vector3 TailPosition { get; private set; }
		public List<MissileWinch> Winches { get; private set; }
		public virtual bool IsLight { get => false; }
		public virtual bool IsInverted { get => false; }
		public bool HasHatch { get => _hatch != null; }
		public bool HatchOpen { get => !HasHatch || _hatch.IsOpen; }
        public List<MissileWirelessGuidanceComponent> RemotesInAir = new List<MissileWirelessGuidanceComponent>();
		public bool HasFreeWinch
		{
			get
			{
				for (int i = 0; i < Winches.Count; i++)
				{
					if (Winches[i].IsUsed == false)
					{
						return true;
					}
				}
				return false;
			}
		}

		private GameConfigAttribute _weaponSpeedFactor;

		/// <summary>
		/// True when any tube is loaded; with no tubes it is false.
		/// </summary>
		public bool Loaded
		{
			get
			{
				for (int i = 0; i < MissileTubes.Count; i++)
				{
					if (MissileTubes[i].Loaded)
					{
						return true;
					}
				}
				return false;
			}
		}
		/// <summary>
		/// Earliest reload time across all tubes, e.g. tubes due at 12.5 and 10 give 10; with no
		/// tubes the result stays positive infinity.
		/// </summary>
		public float NextReloadTime
		{
			get
			{
				var result = float.PositiveInfinity;
				for (int i = 0; i < MissileTubes.Count; i++)
				{
					result = Mathf.Min(result, MissileTubes[i].NextReloadTime);
				}
				return result;
			}
		}
		/// <summary>
		/// A bomb drop always ejects straight at 90 degrees, whatever elevation parameter 2 holds.
		/// </summary>
		public float EjectionElevation { get => IsDroppedAsBomb ? 90 : parameters[2].Value; }
		public float EjectionAzimuth { get => parameters[3].Value; }
		public bool IsDroppedAsBomb { get => (float)(Var<float>)parameters[6] > 0; }
		/// <summary>
		/// Only a pad with no bomb drop, zero azimuth, zero elevation and no inversion counts as
		/// forward launched, and only then does EjectionSpeed add the blueprint's launch speed.
		/// </summary>
		public bool IsForwardLaunched { get => !IsDroppedAsBomb && EjectionAzimuth == 0 && EjectionElevation == 0 && !IsInverted; }

		/// <summary>
		/// Order matters: the blueprint must exist before the mesh builder that reads it, and
		/// Winches must exist before FeelerFlowDown clears it.
		/// </summary>
		public override void ComponentStart()
		{
			_weaponSpeedFactor = ConfigurableConstantsNow.Instance.FinalConstants.GetAttribute<MissileThrustFactorAttribute>();
			MissileBlueprint = new MissileBlueprint(Size);
			_sharedMesh = new SafeMeshChunk();
			_meshBuilder = new MissileMeshBuilder(MissileBlueprint, _sharedMesh);
			Winches = new List<MissileWinch>();
			BlueprintBuilder = new MissileBlueprintBuilder(this);
			MissileTubes = GetMissileTubes();
			InitParameters();
			_buildMeshCallback = new BuildMeshCallback(this);
		}

		/// <summary>
		/// The order of the Add calls fixes the parameter indices read elsewhere: 0 arm delay, 1
		/// guidance delay, 2 elevation, 3 azimuth, 4 free-space load, 5 pre-lock thrust, 6 bomb
		/// drop.
		/// </summary>
		protected void InitParameters()
		{
			parameters.Add(_locFile.Get("Param_WarheadArmDelay", "Warhead arming delay", true), _locFile.Get("Param_WarheadArmDelay_Desc", "Missile won't explode until this amount of time passed after launch", true), 0f, 10f, 1f, 0.1f, _locFile.Get("Param_WarheadArmDelay_Format", "{0}s", true));
			parameters.Add(_locFile.Get("Param_GuideActDelay", "Guidance activation delay", true), _locFile.Get("Param_GuideActDelay_Desc", "Guidance will activate this much time after launch", true), 0f, 10f, .1f, 0.1f, _locFile.Get("Param_GuideActDelay_Format", "{0}s", true));
			parameters.Add(_locFile.Get("Param_EjectEli", "Ejection elevation", true), _locFile.Get("Param_EjectElev_Desc", "Missile will be ejected at this elevation from the launchpad", true), -180f, 180, 0f, 1f, _locFile.Get("Param_EjectElev_Format", "{0}°", true));
			parameters.Add(_locFile.Get("Param_EjectAzi", "Ejection azimuth", true), _locFile.Get("Param_EjectAzi_Desc", "Missile will be ejected at this azimuth from the launchpad", true), -180f, 180f, 0f, 1f, _locFile.Get("Param_EjectAzi_Format", "{0}°", true));
			var load = parameters.Add(_locFile.Get("Param_FreeSpaceUsedFor", "Free internal space used for", true), _locFile.Get("Param_FreeSpaceUsedFor_Desc", "Free internal volume that comes with some components will be utilized for this purpose", true), 0, 3, 0, 1, "");
            parameters.Add(_locFile.Get("Param_ThrustBeforeLocking", "Thrust before locking", true), _locFile.Get("Param_ThrustBelowLocking_Desc", "Thrust will be changed to this value before the first lock is achieved. Can't get thrust below 50% of the minimum for a given propulsion component.", true), 0, 100, 100, 1, _locFile.Get("Param_ThrustBelowLocking_Format", "{0}%", true));
            var eject = parameters.Add(_locFile.Get("Param_RailEject", "Dropped as a bomb", true), _locFile.Get("Param_RailEject_Desc", "Missile will be ejected at a 90\u00b0 angle from the rail, at a low speed", true), 0f, 1f, 0, 1f, null);
			var no = _locFile.Get("No", "No", true);
			var yes = _locFile.Get("Yes", "Yes", true);
			eject.DisplayValues = new Dictionary<float, string> { { 0f, no }, { 1f, yes } };
			// The load parameter's values are load ids, which is why UpdateBlueprint casts
			// parameter 4 to int to look up AvailableLoads.
			load.DisplayValues = new Dictionary<float, string>();
			foreach (MissileLoad i in MissileLoad.AvailableLoads.Values)
			{
				load.DisplayValues.Add(i.Id, i.Name);
			}
			((Var<float>)parameters[0]).SetChangeAction(new Action<float, float, ChangeFunctionCallType>(UpdateBlueprint), false, false);
			((Var<float>)parameters[1]).SetChangeAction(new Action<float, float, ChangeFunctionCallType>(UpdateBlueprint), false, false);
			((Var<float>)parameters[4]).SetChangeAction(new Action<float, float, ChangeFunctionCallType>(UpdateBlueprint), false, false);
            ((Var<float>)parameters[5]).SetChangeAction(new Action<float, float, ChangeFunctionCallType>(UpdateBlueprint), false, false);
		}

		/// <summary>
		/// Only parameters 0, 1, 4 and 5 trigger this; it ignores its arguments and re-reads all
		/// four. Thrust is stored as a fraction, so 50 percent becomes 0.5.
		/// </summary>
		protected void UpdateBlueprint(float newValue, float oldValue, ChangeFunctionCallType type)
		{
			MissileBlueprint.WarheadArmTime = parameters[0].Value;
			MissileBlueprint.GuidanceDelay = parameters[1].Value;
			MissileBlueprint.LoadType = MissileLoad.AvailableLoads[(int)parameters[4].Value];
            MissileBlueprint.PreLockThrust = parameters[5].Value / 100f;
		}

		/// <summary>
		/// The fire point lies on the nose gantry's local z axis at its SizePos.z, plus the hatch's
		/// SizePos.z and one more if a hatch exists, plus extraMargin. For example gantry z 2,
		/// hatch z 0 and margin 0.5 give z 3.5. Without a nose gantry it returns false and uses the
		/// block's own position.
		/// </summary>
		public bool GetFirePoint(float extraMargin, out Vector3 point)
		{
			IGantry gantry;
			if (BlueprintBuilder.NoseGantry(out gantry))
			{
				float hatchZ = 0;
				if (HasHatch)
				{
					hatchZ = _hatch.item.SizeInfo.SizePos.z + 1;
				}
				var fireZ = gantry.item.SizeInfo.SizePos.z + hatchZ + extraMargin;
				point = gantry.LocalPointToGlobalPoint(new Vector3(0.0f, 0.0f, fireZ));
				return true;
			}
			else
			{
				point = GameWorldPosition;
				return false;
			}
		}

		public float GetReloadTime() { return MissileBlueprint.ReloadTime; }

		/// <summary>
		/// Material fractions are scaled by 100 to compare with the percent threshold, e.g. 0.3
		/// gives 30, which is below 40 and raises a warning. The energy check runs only when the
		/// ammo warning did not fire.
		/// </summary>
		public override void CheckStatus(IStatusUpdate updater)
		{
			base.CheckStatus(updater);
			if (Node == null)
				return;
			if (BlueprintBuilder.GantryCount == 0)
				updater.FlagError(this, _locFile.Get("Error_NoGantries", "No gantries", true));
			if (null != Node.GoverningBlock)
			{
				if ((Node.GoverningBlock.IsAmmoRestriction && (100f * this.MainConstruct.GetForce().Material.GetFraction() < (float)Node.GoverningBlock.WeaponData.MinResorucePercentBeforeFiring)))
				{
					updater.FlagWarning(this, _locFile.Get("Warning_NotEnoughMaterialToReload", "Not enough material to finish reloading", true));
				}
				else if (Node.GoverningBlock.IsEnergyRestriction && (100f * this.MainConstruct.GetForce().Energy.GetFraction() < (float)Node.GoverningBlock.WeaponData.MinResorucePercentBeforeFiring))
				{
					updater.FlagWarning(this, _locFile.Get("Warning_NotEnoughEnergyToReload", "Not enough energy to finish reloading", true));
				}
			}
		}

		/// <summary>
		/// Keeps the construct's launch pad store in step with availability.
		/// </summary>
		public override void StateChanged(IBlockStateChange change)
		{
			base.StateChanged(change);
			if (change.IsAvailableToConstruct)
			{
				this.MainConstruct.iBlockTypeStorage.MissileLaunchPadStore.Add(this);
			}
			else if (change.IsLostToConstructOrConstructLost)
			{
				this.MainConstruct.iBlockTypeStorage.MissileLaunchPadStore.Remove(this);
			}

			// Nulling after Destroy keeps this from running twice for the same mesh.
			if (change.IsPermanentlyRemovedOrConstructDestroyed && _sharedMesh != null)
			{
				_sharedMesh.Destroy(180f);
				_sharedMesh = null;
			}
		}

		/// <summary>
		/// Each tube holds one missile, so the blueprint's ammo cost is multiplied by the tube
		/// count.
		/// </summary>
		public float MissileAmmoCost() => MissileBlueprint.AmmoCost * MissileTubes.Count;
		public override float GetContentMaterialCostForBlueprint() => MissileAmmoCost() / GameConstants.MaterialToAmmoRatio;

		public override BlockTechInfo GetTechInfo()
		{
			return new BlockTechInfo()
				.AddStatement(_locFile.Get("TechInfo_ConnectsForwards", "Connects forwards to missile blocks", true))
				.AddStatement(_locFile.Get("TechInfo_SupportsOneMissile", "Supports one missile per launch pad", true));
		}

		/// <summary>
		/// Copies this pad's setup to every other pad in the node whose blueprint has the same
		/// component count and size scale; null entries and this pad are skipped.
		/// </summary>
		public void CopyToAllWithSameLength()
		{
			for (int i = 0; i < Node.launchPads.Count; i++)
			{
				LaunchpadAbstract launchPad = Node.launchPads[i];
				if (!(launchPad == null || launchPad == this || 
					launchPad.MissileBlueprint.Components.Count != MissileBlueprint.Components.Count || 
					launchPad.MissileBlueprint.Size.Scale != MissileBlueprint.Size.Scale))
				{
					launchPad.CopyFrom(this);
				}
			}
		}

		/// <summary>
		/// Applies the blueprint first, then copies parameters pairwise up to the shorter of the
		/// two bags, then copies the smoke colour separately.
		/// </summary>
		protected void CopyFrom(LaunchpadAbstract launchPad)
		{
			this.BlueprintBuilder.ApplyBlueprint(launchPad.MissileBlueprint);
			for (int i = 0; i < this.parameters.Count && i < launchPad.parameters.Count; i++)
			{
				this.parameters[i].Value = launchPad.parameters[i].Value;
			}
			((Var<Color>)this.parameters.SmokeColor).Us = ((Var<Color>)launchPad.parameters.SmokeColor).Us;
		}

		/// <summary>
		/// If this pad is also a gantry, its components are loaded from the same package after the
		/// parameters.
		/// </summary>
		public override void SetExtraInfo(ExtraInfoArrayReadPackage v)
		{
			base.SetExtraInfo(v);
			parameters.LoadValues(v);
			IGantry gantry = this as IGantry;
			if (gantry != null)
			{
				gantry.Components.Load(v);
			}
		}

		/// <summary>
		/// Queued rather than run directly; BuildMeshCallback skips the build if the block has been
		/// deleted by then.
		/// </summary>
		public void BuildMissileMesh() { _buildMeshCallback.Enqueue(); }
		public void UpdateMissilePositions()
		{
			foreach (MissileTube i in MissileTubes)
			{
				i.PositionSetCallback.Enqueue();
			}
		}

		/// <summary>
		/// Clients return true without reloading. Tubes that are loaded or not yet due are skipped;
		/// the first reload that fails returns false, and later tubes are not tried on this call.
		/// </summary>
		public bool HandleReloads(ReloadType reloadType = ReloadType.UseRefined, ResourceStoreCollection resourceStores = null)
		{
			if (Net.NetworkType == NetworkType.Client)
				return true;
			foreach (MissileTube i in MissileTubes)
			{
				if (!i.Loaded && GameTimer.Instance.TimeCache >= i.NextReloadTime && !i.Reload(reloadType, false, resourceStores))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// While the last missile is alive and has not cleared the pad, the hatch is forced open.
		/// Otherwise a requested opening is refused when the next reload comes after the hatch
		/// could finish opening, e.g. now 10, step 0.02, opening time 1 and next reload 12 gives 12
		/// &gt; 11.02, so it stays closed.
		/// </summary>
		public void ControlHatch(bool shouldOpen, ITimeStep step)
		{
			if (_hatch == null)
				return;
			if (_lastFiredMissile != null && _lastFiredMissile.IsAlive() && !_lastFiredMissile.HasClearedLP)
			{
				shouldOpen = true;
			}
			else
			{
				_lastFiredMissile = null;
				if (shouldOpen && NextReloadTime > GameTimer.Instance.TimeCache + step.DeltaTime + _hatch.OpeningTime)
				{
					shouldOpen = false;
				}
			}
			if (shouldOpen)
				_hatch.Open();
			else
				_hatch.Close();
		}

		public void AddWinch(MissileWinch winch)
		{
			Winches.Add(winch);
		}

		/// <summary>
		/// Returns the first unused winch, or null when all are used or none were added.
		/// </summary>
		public MissileWinch GetFreeWinch()
		{
			for (int i = 0; i < Winches.Count; i++)
			{
				if (Winches[i].IsUsed == false)
				{
					return Winches[i];
				}
			}
			return null;
		}

		public Missile CreateMissile()
		{
			Missile missile = R_Missiles.missile.InstantiateACopy();
			missile.InitMesh(_sharedMesh);
			return missile;
		}

		/// <summary>
		/// Missiles from a MIRV start along the parent's initial aim direction and get no ejection
		/// forces and no launch sound; other missiles use _lastDirection.
		/// </summary>
		public void PrepareAndFireMissile(IDamageLogger logger, Missile missile, Missile firingMirv)
		{
			missile.LaunchPad = this;
			missile.MissileNode = Node;
			if (this.LuaTransceiver != null)
			{
				this.LuaTransceiver.Missiles.Add(missile);
			}
			// Only fuel and electric thrusters take the pad's smoke colour.
			for (int i = 0; i < MissileBlueprint.Components.Count; i++)
			{
				MissileComponent missileComponent = MissileBlueprint.Components[i];
				if (missileComponent.Category == enumMissileComponentCategory.Thruster && (enumMissileComponentType.Thruster_Fuel == missileComponent.componentType || enumMissileComponentType.Thruster_Electric == missileComponent.componentType))
				{
					((Var<Color>)missileComponent.parameters.SmokeColor).Us = ((Var<Color>)parameters.SmokeColor).Us;
				}
			}
			missile.SetGunner(logger);
			if (firingMirv == null)
			{
				missile.Initiate(MissileBlueprint, _lastDirection);
			}
			else
			{
				missile.Initiate(MissileBlueprint, firingMirv.TargetManager.InitialAimDirection);
			}
			if (firingMirv == null)
			{
				ApplyEjectionForces(missile);
			}
			_lastFiredMissile = missile;
			LastFireTime.Now();

			if (firingMirv == null)
			{
				string snd = "";
				if (missile.Blueprint.IsBomb)
				{
					if(EjectorAddOns > 0)
					{
						snd = "#bomblauncheject";
					}
					else
					{
						snd = "#bomblaunch";
					}
				}
				else if (missile.Blueprint.IsMissile)
				{
					if (EjectorAddOns > 0)
					{
						snd = "#missilelauncheject";
					}
					else
					{
						snd = "#missilelaunch";
					}
				}
				else
				{
					snd = "#torpedolauncheject";
				}

				if (snd != "")
				{
					var s = new SoundFinder().GetRequest(GameWorldPosition, snd);
					if (s != null)
					{
						// Pitch is varied by up to 10 percent either way, and the regulator limits
						// how often launch sounds play on the construct.
						s.Pitch *= SeltaVel.Core.Help.Aux.Rnd.NextFloat(0.9f, 1.1f);
						s.TimeBeforeRestartCanBePerformed = 0.2f;
						s.Regulator = MainConstruct.MissileLaunchEventRegulator;
						Pooler.GetPool<AdvSoundManager>().PlaySound(s);
					}
				}
			}
		}

		/// <summary>
		/// Euler(-elevation, azimuth, 0) is applied on top of the block rotation, so a positive
		/// elevation tilts the forward vector upward. VelocityChange ignores mass. The construct's
		/// velocity is added even when the ejection speed is zero, so the missile starts at the
		/// ship's speed.
		/// </summary>
		protected void ApplyEjectionForces(Missile missile)
		{
			var speed = EjectionSpeed();
			if (speed > 0)
			{
				var elevation = EjectionElevation;
				var azimuth = EjectionAzimuth;
				Quaternion launchRotation = GameWorldRotation * Quaternion.Euler(-elevation, azimuth, 0);
				Vector3 direction = launchRotation * Vector3.forward;
				missile.Rigidbody.AddForce(speed * direction, ForceMode.VelocityChange);
			}
			if (MainConstruct != null)
				missile.Rigidbody.AddForce(MainConstruct.PartPhysicsRestricted.iVelocities.VelocityVector, ForceMode.VelocityChange);
		}

		/// <summary>
		/// Bomb drops use a fixed speed and skip the config factor. Otherwise the ejector bonus is
		/// scaled by (180 + |(|azimuth| - 90)| + |(|elevation| - 90)|) / 360. Azimuth 0 and
		/// elevation 0 give 1, azimuth 90 and elevation 0 give 0.75, and both at 90 give 0.5.
		/// </summary>
		public float EjectionSpeed()
		{
			if (IsDroppedAsBomb)
			{
				return MissileConstants.BombDropSpeed;
			}
			else
			{
				var ejectSlow = IsForwardLaunched ? MissileBlueprint.LaunchSpeed : 0;
				if(EjectorAddOns > 0)
				{
					var fractionOfSpeedComponents = (180 + Mathf.Abs(Mathf.Abs(EjectionAzimuth) - 90) + Mathf.Abs(Mathf.Abs(EjectionElevation) - 90)) / 360;
					ejectSlow += EjectorAddOns * Size.EjectorSpeedBonus * fractionOfSpeedComponents;
				}
				return ejectSlow * _weaponSpeedFactor.Value;
			}
		}

		/// <summary>
		/// Accuracy is checked when the governing block requires it or when the pad is on a
		/// subconstruct; otherwise firing only needs LinkedUp. Counts are reported per tube, and
		/// only when the pad has at least one gantry.
		/// </summary>
		public void WeaponCheckDirection(WeaponStatusReturn weaponStatus)
		{
			Vector3 aimPoint = weaponStatus.GetDirectionNotFromAimPoint();
			_lastDirection = aimPoint;
			bool shouldStopFire = false;
			if (Node.GoverningBlock.MissileControlData.UseRequiredAccuracy.Us || this.SubConstruct != null)
				shouldStopFire = TurretStopFireOfMissile(aimPoint);
			else
				shouldStopFire = !LinkedUp;
            if (BlueprintBuilder.GantryCount > 0)
            {
                if (Loaded && !shouldStopFire)
                {
                    CanFire = true;
                    weaponStatus.Missile.AddCanFire(MissileTubes.Count);
                }
                else
                {
                    CanFire = false;
                    weaponStatus.Missile.AddCannotFire(MissileTubes.Count);
                }
            }
		}
		public void WeaponCheckDirectionWhenNotAbleToContinue(WeaponStatusReturn wsr)
		{
            if (BlueprintBuilder.GantryCount > 0)
            {
                wsr.Missile.AddCannotFire(MissileTubes.Count);
            }
        }
		/// <summary>
		/// Stops fire when the angle in degrees between the aim and the block's forward exceeds
		/// RequiredAccuracy, e.g. 5 against 3; an unlinked pad always stops.
		/// </summary>
		protected virtual bool TurretStopFireOfMissile(Vector3 direction)
		{
			if (LinkedUp)
				return Vector3.Angle(direction, GameWorldForwards) > (float)Node.GoverningBlock.WeaponData.RequiredAccuracy;
			else
				return true;
		}

		/// <summary>
		/// The forward face takes the launcher's connection type and excludes type 4. The back face
		/// does the same only on light pads, and every other face uses type 4.
		/// </summary>
		public override void TagFeelerConnectRules(IConnectionTypes feeler)
		{
			base.TagFeelerConnectRules(feeler);
			if (feeler.LocalOutDirection == Vector3i.forward)
			{
				feeler.SetConnection((int)LauncherConnectionType);
				feeler.SetNoConnection(4);
			}
			else if (feeler.LocalOutDirection == Vector3i.back)
			{
				if (IsLight)
					feeler.SetConnection((int)LauncherConnectionType);
				else
					feeler.SetConnection(4);
			}
			else
			{
				feeler.SetConnection(4);
			}
		}

		/// <summary>
		/// The hatch is taken from the feeler and cleared there, so the next pad in the pass cannot
		/// also claim it. A hatch resets elevation and azimuth to zero before the blueprint and
		/// missile positions are rebuilt.
		/// </summary>
		public override void SeeFeelerAfterAllConnections(MissileFeeler feeler)
		{
			FindNoseAndTail(feeler);
			_hatch = feeler.hatch;
			feeler.hatch = null;
			if (HasHatch)
			{
				parameters[2].Value = 0f;
				parameters[3].Value = 0f;
			}
			BlueprintBuilder.ProcessFeeler(feeler);
			UpdateMissilePositions();
		}

		/// <summary>
		/// Uses the first non-zero axis of LocalForward and takes the largest and smallest gantry
		/// coordinate on it. Nose and tail swap when forward points negative, and each then moves
		/// half a block outward. For example, forward +z with gantries at z 3 to 5 gives a nose of
		/// 5.5 and a tail of 2.5.
		/// </summary>
		protected void FindNoseAndTail(MissileFeeler feeler)
		{
			Vector3i nose = LocalPosition;
			Vector3i tail = LocalPosition;
			int count = feeler.gantries.Count;
			int index = 0;
			while (LocalForward[index] == 0)
				index++;
			nose[index] = int.MinValue;
			tail[index] = int.MaxValue;
			for (int i = 0; i < count; i++)
			{
				int gantryCoordinate = feeler.gantries[i].LocalPosition[index];
				nose[index] = Math.Max(nose[index], gantryCoordinate);
				tail[index] = Math.Min(tail[index], gantryCoordinate);
			}

			if (LocalForward[index] < 0)
			{
				Vector3i swap = nose;
				nose = tail;
				tail = swap;
			}
			NosePosition = nose + LocalForward * 0.5f;
			TailPosition = tail - LocalForward * 0.5f;

			CheckForMissingGantry(nose, tail);
		}

		/// <summary>
		/// Looks one block past each end; a non-alive gantry there, lying along the same axis,
		/// marks a missing gantry and queues a missile clear on every tube.
		/// </summary>
		protected void CheckForMissingGantry(Vector3i noseBlockPosition, Vector3i tailBlockPosition)
		{
			var noseNextBlockPosition = noseBlockPosition + LocalForward;
			var tailNextBlockPosition = tailBlockPosition - LocalForward;
			Block noseNextBlock = this.GetConstructable().AllBasicsRestricted[noseNextBlockPosition.x, noseNextBlockPosition.y, noseNextBlockPosition.z];
			Block tailNextBlock = this.GetConstructable().AllBasicsRestricted[tailNextBlockPosition.x, tailNextBlockPosition.y, tailNextBlockPosition.z];

			HasMissingGantry = false;
			if (noseNextBlock != null && noseNextBlock.IsAlive == false && (noseNextBlock.LocalForward == LocalForward || noseNextBlock.LocalForward == -LocalForward) && noseNextBlock is IGantry)
			{
				HasMissingGantry = true;
			}
			else if (tailNextBlock != null && tailNextBlock.IsAlive == false && (tailNextBlock.LocalForward == LocalForward || tailNextBlock.LocalForward == -LocalForward) && tailNextBlock is IGantry)
			{
				HasMissingGantry = true;
			}

			if (HasMissingGantry)
			{
				MissileTubes.ForEach(I => I.ClearMissileCallback.Enqueue());
			}
		}

		/// <summary>
		/// Resets the pad's per-pass state before the feeler collects gantries. If the pad is
		/// itself a gantry, it becomes the first gantry and sets the tube rotation.
		/// </summary>
		public override void FeelerFlowDown(MissileFeeler feeler)
		{
			feeler.gantries.Clear();
			Node.launchPads.Add(this);
			feeler.lastLaunchPad = this;
			feeler.missileTubeRotation = new Quaternion?();
            LuaTransceiver = null;
			EjectorAddOns = 0;
			Winches.Clear();
			IGantry gantry = this as IGantry;
			if (gantry != null)
			{
				gantry.Components.FillMissingComponents();
				feeler.gantries.Add(gantry);
				feeler.missileTubeRotation = new Quaternion?(LocalRotation);
			}
		}

		/// <summary>
		/// Fires the tube at the given index with the construct's gunner reward and the supplied
		/// network view id.
		/// </summary>
		public override void SyncroniseUpdate(int i1, NetworkViewID NVID)
		{
			this.MissileTubes[i1].FireMissile(this.MainConstruct.GunnerReward, NVID, false);
		}

		/// <summary>
		/// Reloads the given tube with refined resources, passing true for the second argument.
		/// </summary>
		public override void SyncroniseUpdate(int tubeIndex)
		{
			this.MissileTubes[tubeIndex].Reload(ReloadType.UseRefined, true, null);
		}

		/// <summary>
		/// The editor opens only when the blueprint already has components, and needsDefaultMissile
		/// is cleared first.
		/// </summary>
		public override void Secondary(Transform T)
		{
			if (MissileBlueprint.Components.Count > 0)
			{
				BlueprintBuilder.needsDefaultMissile = false;
				new MissileEditorUi(new MissileEditor(this)).ActivateGui();
			}
		}

		/// <summary>
		/// Tooltip order: reload bars, then the gantry's components if the pad is a gantry, then
		/// launch data.
		/// </summary>
		protected override void AppendToolTip(ProTip tip)
		{
			base.AppendToolTip(tip);
			int width = 400;
			AppendReloadBars(tip, width);
			IGantry gantry = this as IGantry;
			if (gantry != null)
			{
				gantry.Components.AppendToolTip(tip, width);
			}
			AppendLaunchData(tip, width);
		}

		public void AppendLaunchData(ProTip tip, int width = 400)
		{
			tip.Add(Position.Right, new ProTipSegment_Text(width, _locFile.Format("Tip_FullAmmoCost", "Full load material cost: <<{0}>>", Rounding.R0(GetContentMaterialCostForBlueprint()))));
			tip.Add(Position.Right, new ProTipSegment_Text(width, _locFile.Format("Tip_LaunchSpeed", "Launch speed: <<{0}m/s>>", Rounding.R0(EjectionSpeed()))));
			if (EjectorAddOns > 0)
			{
				tip.Add(Position.Right, new ProTipSegment_Text(width, _locFile.Format("Tip_Ejectors", "<<{0}>> ejector cylinders connected to this launch pad", EjectorAddOns)));
			}
			// The ejection angles are shown only when ejectors or a bomb drop make them matter.
			if (EjectorAddOns > 0 || IsDroppedAsBomb)
			{
				tip.Add(Position.Right, new ProTipSegment_Text(width, _locFile.Format("Tip_EjectElev", "Ejection elevation: {0}°, azimuth: {1}°", Rounding.R0(EjectionElevation), Rounding.R0(EjectionAzimuth))));
			}
		}

		public void AppendReloadBars(ProTip tip, int width = 400)
		{
			foreach (MissileTube i in MissileTubes)
			{
				IProTipSegment reloadBar = i.GetReloadBar(width);
				if (reloadBar != null)
				{
					tip.Add(Position.Right, reloadBar);
				}
			}
		}

		/// <summary>
		/// Defers mesh building through the callback queue; Do skips the build when the launch pad
		/// has been deleted.
		/// </summary>
		public class BuildMeshCallback : Callback<LaunchpadAbstract>
		{
			public BuildMeshCallback(LaunchpadAbstract obj) : base(obj) { }

			public override void Do()
			{
				if (_obj.IsNotDeleted)
				{
					_obj._meshBuilder.BuildMesh();
				}
			}
		}
	}
}
