/*
 * Anti-missile controller block that picks one incoming missile or shell warning and aims a
 * primary weapon at it. ReAdd collects turrets and AA weapons and takes the first as the primary.
 * Each aim pass, FindBestTarget scores every warning with PrioritisationFunction, where lower is
 * better and rejections score infinity. Scoring also solves an intercept and stores it on the
 * warning. GiveAllAimOrders then aims along that stored solution and, if the target still passes
 * the brackets, sets a flag that FixedFire reads to shoot. With no target, the weapons idle-aim at
 * the AI node's ordinary targets.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core;
using SeltaVel.Core.Ballistics.External.AimingWithoutDrag;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Planets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ftd.Weapons;
using SeltaVel.Ftd.BasicResources.Resources.Distribution;

namespace SeltaVel.Blocks.Ai.WeaponControl
{
	public class AntiMissileCannonController : AiWeaponControlBlock
	{
		public static ILocFile _locFile;

		private const float PriorityMultiplierForCurrentTarget = 0.5f;

		/// <summary>
		/// Set by GiveAllAimOrders and consumed by FixedFire; it is cleared at the start of every
		/// aim pass.
		/// </summary>
		private bool m_IsMustFireThisFrame;

		/// <summary>
		/// Kept between passes so the previous choice can be favoured.
		/// </summary>
		private MissileWarning m_CurrentWarning;

		public static Texture2D m_EquationTexture;

		static AntiMissileCannonController()
		{
			AntiMissileCannonController._locFile = Loc.GetFile("AI_AntiMissileController");
			// If loading throws, the texture stays null and the type still initialises.
			try
			{
				AntiMissileCannonController.m_EquationTexture = Resources.Load("CIWSEq") as Texture2D;
			}
			catch
			{
			}
		}

		/// <summary>
		/// After the component delimiter it reads 13 floats in fixed order: range lower, range
		/// upper, fire rate, then a through j. With fewer than 13 elements, every setting keeps its
		/// current value.
		/// </summary>
		public override void SetExtraInfo(ExtraInfoArrayReadPackage v)
		{
			base.SetExtraInfo(v);
			v.FindDelimiterAndSpoolToIt(DelimiterType.Component, false);
			int elementCount = v.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.Component, false);
			if (elementCount >= 13)
			{
				this.Data.RangeBracket.Lower = v.GetNextFloat();
				this.Data.RangeBracket.Upper = v.GetNextFloat();
				this.Data.MaximumFireRate.Us = v.GetNextFloat();
				this.AmData.a.Us = v.GetNextFloat();
				this.AmData.b.Us = v.GetNextFloat();
				this.AmData.c.Us = v.GetNextFloat();
				this.AmData.d.Us = v.GetNextFloat();
				this.AmData.e.Us = v.GetNextFloat();
				this.AmData.f.Us = v.GetNextFloat();
				this.AmData.g.Us = v.GetNextFloat();
				this.AmData.h.Us = v.GetNextFloat();
				this.AmData.i.Us = v.GetNextFloat();
				this.AmData.j.Us = v.GetNextFloat();
			}
		}

		public override void ReAdd()
		{
			this.Weapons.Clear();
			// The turret's own block is added first only when this block sits on a turret
			// subconstruct, so it becomes the primary weapon.
			if(IsOnSubConstructable)
			if (enumSubConstructableTypes.Turret == this.SubConstruct.GetSubConstructableType())
				this.Weapons.Add(this.SubConstruct.ActiveBlock as ConstructableWeapon);

			this.Assess(base.LocalUp);
			this.Assess(base.LocalUp * 2);
			this.Assess(-base.LocalUp);
			this.Assess(-base.LocalUp * 2);
			this.Assess(base.LocalForward);
			this.Assess(base.LocalForward * 2);
			this.Assess(-base.LocalForward);
			this.Assess(-base.LocalForward * 2);
			this.Assess(base.LocalRight);
			this.Assess(base.LocalRight * 2);
			this.Assess(-base.LocalRight);
			this.Assess(-base.LocalRight * 2);
			this.Weapons.Done();
			// With nothing found there is no primary weapon.
			this._weapon = this.Weapons.Count > 0 ? this.Weapons[0] : null;
		}

		/// <summary>
		/// Only turrets and anti-air capable weapons are collected.
		/// </summary>
		protected override void CheckAndAddWeapon(ConstructableWeapon weapon)
		{
			if (!this.Weapons.Contains(weapon))
			{
				if (weapon.WeaponType == enumWeaponType.turret || weapon.IsAA)
				{
					this.Weapons.Add(weapon);
				}
			}
		}

		/// <summary>
		/// Both a block and a subconstruct at the probed cell are checked, so turrets next to this
		/// block are found as well.
		/// </summary>
		protected override void Assess(Vector3i dir)
		{
			Block blockViaLocalPosition = base.GetConstructableOrSubConstructable().AllBasicsRestricted.GetBlockViaLocalPosition(this.LocalPosition + dir);
			SubConstruct subConstructableViaLocalPosition = base.GetConstructableOrSubConstructable().AllBasicsRestricted.GetSubConstructableViaLocalPosition(this.LocalPosition + dir);
			this.AssessB(blockViaLocalPosition);
			this.AssessSC(subConstructableViaLocalPosition);
		}

		/// <summary>
		/// Returns the warning with the lowest finite score, or null when none qualifies. It relies
		/// on _weapon being set, which GiveAllAimOrders checks first.
		/// </summary>
		private MissileWarning FindBestTarget()
		{
			List<MissileWarning> warnings = this.MainConstruct.MWM.Warnings;
			if (warnings.Count > 0)
			{
				Vector3 ourPosition = base.GameWorldPosition;
				Vector3 fireDirection = this._weapon.GetFireDirection();
				MissileWarning result = null;
				float bestPriority = float.PositiveInfinity;
				if (this.m_CurrentWarning != null && this.m_CurrentWarning.IsValid)
				{
					// The current target is scored first at half its value, so a new warning must
					// be more than twice as urgent to replace it.
					float currentTargetPriority = 0.5f * this.PrioritisationFunction(this.m_CurrentWarning, bestPriority, ref ourPosition, ref fireDirection);
					if (currentTargetPriority < bestPriority)
					{
						bestPriority = currentTargetPriority;
						result = this.m_CurrentWarning;
					}
				}
				// TargetType 2 excludes missiles and TargetType 1 excludes shells; any other value
				// allows both.
				bool allowMissiles = this.AmData.TargetType.Us != 2;
				bool allowShells = this.AmData.TargetType.Us != 1;
				for (int i = 0; i < warnings.Count; i++)
				{
					MissileWarning missileWarning = warnings[i];
					// The current warning is skipped here because it has already been scored.
					if (missileWarning != null && missileWarning.IsValid && missileWarning != this.m_CurrentWarning && ((allowMissiles && missileWarning.P.ProjectileType == enumProjectileType.missile) || (allowShells && missileWarning.P.ProjectileType == enumProjectileType.cram)))
					{
						float priority = this.PrioritisationFunction(missileWarning, bestPriority, ref ourPosition, ref fireDirection);
						if (priority < bestPriority)
						{
							bestPriority = priority;
							result = warnings[i];
						}
					}
				}
				return result;
			}
			return null;
		}

		/// <summary>
		/// Returns infinity to reject a warning. Otherwise it returns the range weight times a
		/// diameter-adjusted score from CalcPriority. As a side effect, it writes the intercept
		/// solution onto the warning.
		/// </summary>
		private float PrioritisationFunction(MissileWarning warning, float bestPriority, ref Vector3 ourPosition, ref Vector3 weaponForwards)
		{
			if (!warning.IsValid)
			{
				return float.PositiveInfinity;
			}

			Vector3 toUs = ourPosition - warning.Position;
			float distance = toUs.magnitude;
			if (!this.Data.RangeBracket.InBounds(distance))
			{
				return float.PositiveInfinity;
			}
			if (!this.AmData.AltitudeBracket.InBounds(warning.Position.y))
			{
				return float.PositiveInfinity;
			}
			// The diameter is compared in thousandths, so 0.5 becomes 500.
			float diameterThousandths = Mathf.Round(warning.Diameter * 1000f);
			if (!this.AmData.DiameterBracket.InBounds(diameterThousandths))
			{
				return float.PositiveInfinity;
			}
			// The range weight falls from 1 toward 0.5 as distance grows past the lower bracket.
			// For example, with a lower bound of 100, a distance of 150 gives 0.75, and 200 or
			// more gives 0.5.
			float rangeWeight = 1f - 0.5f * Mathf.Min(1f, (distance - this.Data.RangeBracket.Lower) / this.Data.RangeBracket.Lower);
			float threatSpeed = warning.VelocityMagnitude;
			float angleOfEngagement = Vector3.Angle(toUs, warning.Velocity);
			float angleToEngage = Vector3.Angle(toUs, weaponForwards);
			int shellsFiredAtThreat = warning.ShellsFiredAtThreat;
			float diameterMultiplier;
			// Above 550 thousandths the multiplier's reciprocal applies, below 450 the multiplier
			// itself applies, and in between it is 1.
			if (diameterThousandths > 550f)
			{
				diameterMultiplier = 1f / this.AmData.DiameterMultiplier.Us;
			}
			else if (diameterThousandths < 450f)
			{
				diameterMultiplier = this.AmData.DiameterMultiplier.Us;
			}
			else
			{
				diameterMultiplier = 1f;
			}
			float priority = rangeWeight * (diameterMultiplier * this.AmData.CalcPriority(shellsFiredAtThreat, angleToEngage, angleOfEngagement, distance, threatSpeed));
			// This provisional score is compared with the best so far. If it cannot win, the
			// costly intercept solve is skipped.
			if (!(priority < bestPriority))
			{
				return float.PositiveInfinity;
			}
			this._aimingModule.TargetPosition = warning.Position;
			this._aimingModule.FirePostPosition = this._weapon.GetFirePoint(0f);
			this._aimingModule.FirePostVelocity = this.MainConstruct.PartPhysicsRestricted.iVelocities.VelocityVector;
			this._aimingModule.TargetVelocity = warning.Velocity;
			this._aimingModule.ProjectileVelocity = this._weapon.GetSpeed();
			this._aimingModule.UseGravity = this._weapon.UseGravity();
			// A zero aim direction means no intercept was found.
			Vector3 aimDirection = this._aimingModule.CalculateAimDirection(Planet.i.World.Physics, true, true);
			if (!(aimDirection != Vector3.zero))
			{
				return float.PositiveInfinity;
			}
			this._wsr.Setup(enumAimType.point, aimDirection, warning.Position, 0);
			this._weapon.CheckDirection(this._wsr);
			// In FullStack mode the other weapons also check the direction, so each of them feeds
			// the shared status result.
			if ((AmccTurretControlTypes)this.AmData.ControlTypes == AmccTurretControlTypes.FullStack)
			{
				for (int i = 0; i < this.Weapons.Count; i++)
				{
					ConstructableWeapon constructableWeapon = this.Weapons[i];
					if (constructableWeapon != this._weapon)
					{
						constructableWeapon.CheckDirection(this._wsr);
					}
				}
			}
			// The target is accepted if the turret can aim, or if the primary is an AA cannon or
			// laser whose own status can aim or fire.
			if (!this._wsr.Turret.CanAnyAimOrFire)
			{
				if (this._weapon.IsAA)
				{
					if (this._weapon.WeaponType != enumWeaponType.cannon || !this._wsr.Cannon.CanAnyAimOrFire)
					{
						if (enumWeaponType.laser != this._weapon.WeaponType || !this._wsr.Laser.CanAnyAimOrFire)
						{
							return float.PositiveInfinity;
						}
					}
				}
				else
				{
					return float.PositiveInfinity;
				}
			}
			warning.AntiMissileCannonControllerSolution = new AimingInfo(this._aimingModule.DirectionSolved, this._aimingModule.TargetPositionSolved.y, this._aimingModule.FlightTimeSolved);
			// The final score swaps the straight line to the threat for the angle between the
			// solved aim and the weapon's current direction.
			angleToEngage = Vector3.Angle(aimDirection, weaponForwards);
			priority = diameterMultiplier * this.AmData.CalcPriority(shellsFiredAtThreat, angleToEngage, angleOfEngagement, distance, threatSpeed);
			return rangeWeight * priority;
		}

		/// <summary>
		/// Runs before FixedFire each pass. When no target is found, all weapons idle-aim instead.
		/// </summary>
		public override void GiveAllAimOrders()
		{
			this.m_IsMustFireThisFrame = false;
			if (!this.LinkedUp)
			{
				return;
			}
			if (this._weapon == null)
			{
				return;
			}
			this.m_CurrentWarning = this.FindBestTarget();
			if (this.m_CurrentWarning == null || !this.m_CurrentWarning.IsValid)
			{
				this.IdleAim();
			}
			else
			{
				AimingInfo antiMissileCannonControllerSolution = this.m_CurrentWarning.AntiMissileCannonControllerSolution;
				// An invalid stored solution leaves the weapons unaimed and the fire flag clear.
				if (!antiMissileCannonControllerSolution.Valid)
				{
					return;
				}
				Vector3 direction = antiMissileCannonControllerSolution.Direction;
				if (direction != Vector3.zero)
				{
					this._wsr.Setup(enumAimType.point, direction, this.m_CurrentWarning.Position, 0);
					this._weapon.CheckDirection(this._wsr);
					// Stamping priority and time on the weapon records that this controller aimed
					// it on this pass.
					this._weapon.LastAimPrio = this.Priority;
					this._weapon.LastAimed = GameTimer.Instance.TimeCache;
					if ((AmccTurretControlTypes)this.AmData.ControlTypes == AmccTurretControlTypes.FullStack)
					{
						for (int i = 0; i < this.Weapons.Count; i++)
						{
							ConstructableWeapon constructableWeapon = this.Weapons[i];
							if (constructableWeapon != this._weapon)
							{
								constructableWeapon.CheckDirection(this._wsr);
							}
						}
					}
					if (!this._wsr.Turret.CanAnyAimOrFire)
					{
						if (this._weapon.IsAA)
						{
							if (this._weapon.WeaponType != enumWeaponType.cannon || !this._wsr.Cannon.CanAnyAimOrFire)
							{
								if (enumWeaponType.laser != this._weapon.WeaponType || !this._wsr.Laser.CanAnyAimOrFire)
								{
									return;
								}
							}
						}
						else
						{
							return;
						}
					}
					float distance = Vector3.Distance(base.GameWorldPosition, this.m_CurrentWarning.Position);
					float diameterThousandths = Mathf.Round(this.m_CurrentWarning.Diameter * 1000f);
					// The brackets are checked again against the current position before firing is
					// allowed.
					if (!this.Data.RangeBracket.InBounds(distance) || !this.AmData.AltitudeBracket.InBounds(this.m_CurrentWarning.Position.y) || !this.AmData.DiameterBracket.InBounds(diameterThousandths))
					{
						return;
					}
					this.m_IsMustFireThisFrame = true;
					// Fuse time and target altitude come from the stored solution, so the shells
					// use the solved flight time.
					this._weapon.SetFuseTime(this.m_CurrentWarning.AntiMissileCannonControllerSolution.Time);
					this._weapon.InformOfTargetAltitude(this.m_CurrentWarning.AntiMissileCannonControllerSolution.Altitude);
					return;
				}
			}
		}

		public override void FixedFire()
		{
			// Nothing fires unless the last aim pass cleared the target for firing.
			if (!this.m_IsMustFireThisFrame)
			{
				return;
			}
			if (this.Data.MaximumFireRate == 0f)
			{
				return;
			}
			// Rate limiting works as in the local controller: the interval is the reciprocal of
			// the rate, and it applies only below the maximum.
			float minimumInterval = 0f;
			if (this.Data.MaximumFireRate.LessThanMax)
			{
				minimumInterval = 1f / this.Data.MaximumFireRate;
			}
			if (this.LastFireTime.Since < minimumInterval)
			{
				return;
			}
			this.FMR.Setup(0, base.LwcsDamageLoger.Decorate(this.MainConstruct.GunnerReward));
			this.FMR.FailSafe = this.failsafe;
			this._weapon.ShouldWeHitMissiles = true;
			this._weapon.Fire(this.FMR, false);
			if (this.FMR.GetFiredAny())
			{
				this.LastFireTime.Now();
				// The count feeds CalcPriority on later passes, and it is raised only when
				// something actually fired.
				this.m_CurrentWarning.ShellsFiredAtThreat++;
			}
		}

		/// <summary>
		/// Aims all weapons at the AI node's prioritised targets with the idle flag set. The result
		/// replaces CanAimList.
		/// </summary>
		protected void IdleAim()
		{
			List<TargetObject> prioritisedTargetList = this.Node.targetManager.GetPrioritisedTargetList();
			this._possibleTargets.Clear();
			this._possibleTargets.AddRange(prioritisedTargetList);
			this._idleAimer.Prepare(this._possibleTargets, this.Weapons, this.failsafe);
			this.CanAimList = this._idleAimer.GiveAimOrders(this.Priority, true);
		}

		protected override void AppendToolTip(ProTip tip)
		{
			base.AppendToolTip(tip);
			tip.SetSpecial(UniqueTipType.Name, new ProTipSegment_TitleSubTitle(AntiMissileCannonController._locFile.Get("SpecialName", "AI Anti Missile Cannon Controller", true), AntiMissileCannonController._locFile.Get("SpecialDescription", "Controls turrets placed within 2m and aims them at missiles", true)));
			// Shows 1 or 0 depending on whether there is a primary weapon.
			tip.Add(new ProTipSegment_TextAdjustable(500, AntiMissileCannonController._locFile.Format("Tip_ControllingWeapons", "Controlling {0} weapons. ", new object[]
			{
				(null == this._weapon) ? "0" : "1"
			})), Position.Middle);
			if (this.failsafe)
			{
				tip.Add(new ProTipSegment_TextAdjustable(500, AntiMissileCannonController._locFile.Get("Tip_FailsafeConnected", "Has a failsafe connected", true)), Position.Middle);
			}
			else
			{
				tip.Add(new ProTipSegment_TextAdjustable(500, AntiMissileCannonController._locFile.Get("Tip_HasNoFailsafeConnected", "Has no failsafe connected", true)), Position.Middle);
			}
			tip.Add(new ProTipSegment_TextAdjustable(500, AntiMissileCannonController._locFile.Format("Tip_Priority", "Priority:  {0}", new object[]
			{
				this.Priority
			})), Position.Middle);
			tip.SetSpecial(UniqueTipType.RightClick, new ProTipSegment_TextAdjustableRight(500, AntiMissileCannonController._locFile.Get("Tip_PressQToConfigure", "Press <<Q>> to configure controller", true)));
		}

		public override void Secondary(Transform T)
		{
			((GuiAbstractBase)new AntiMissileUi(this)).ActivateGui(GuiActivateType.SingleFrame);
		}

		public override BlockTechInfo GetTechInfo()
		{
			return new BlockTechInfo().AddStatement(AntiMissileCannonController._locFile.Get("TechInfo_TimedAirburstFlak", "Mainly effective with timed airburst flak and HE shells", true)).AddStatement(AntiMissileCannonController._locFile.Get("TechInfo_TimedAirburstFlak_Tip", "...but is capable of kinetic and fragment kill as well", true)).AddStatement(AntiMissileCannonController._locFile.Format("TechInfo_XDamage", "Does {0}X damage to missiles", new object[]
			{
				MissileConstants.CiwsDamageMultiplier
			})).AddStatement(AntiMissileCannonController._locFile.Get("TechInfo_FireMissileInterceptors", "Can also fire missile interceptors and Laser Combiners to achieve a missile kill", true)).AddStatement(AntiMissileCannonController._locFile.Get("TechInfo_Place", "If you place it anywhere on a turret it will control the turret", true));
		}

		public AntiMissileData AmData { get; set; } = new AntiMissileData(2U);

		private ConstructableWeapon _weapon;

		/// <summary>
		/// Reused status result, filled by CheckDirection during both scoring and aiming.
		/// </summary>
		private WeaponStatusReturn _wsr = new WeaponStatusReturn();

		private WeaponToTargetAiming _idleAimer = new WeaponToTargetAiming();

		private AimingModule _aimingModule = new AimingModule();

		/// <summary>
		/// Every shot from this controller is set to interact with missiles.
		/// </summary>
		private FiredMunitionReturn FMR = new FiredMunitionReturn
		{
			InteractWithMissiles = true
		};

		/// <summary>
		/// Reused for idle aiming, with room for 12 targets before it has to grow.
		/// </summary>
		private List<ITargetObjectJustEnoughToFireOn> _possibleTargets = new List<ITargetObjectJustEnoughToFireOn>(12);
	}
}
