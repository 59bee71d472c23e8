/*
 * Serves as the base block for weapons that a construct can aim and fire. Firing goes through
 * Fire, which applies checks in turn: weapon slot, start-up hold, reload, failsafe, terrain, then
 * stored ammo or energy. Only then does it call WeaponFire, which subclasses override, and it
 * stamps _lastFireTime if a shot left. Aiming goes through CheckDirection, which tests the firing
 * arc, passes in-slot weapons to WeaponCheckDirection and reports canFire/canAim through
 * TagWeaponStatus. BlockStart builds the damage logger and any saved-reload hook before it calls
 * WeaponStart. Placement, load and state changes register the weapon with the construct's weapon
 * registries and unregister it again.
 */
using System;
using SeltaVel.Blocks.Ai.WeaponControl;
using SeltaVel.Blocks.Weapons;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using static SeltaVel.Core.Net;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Interfaces;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Core.Returns.Rotation;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Avatar.Build.Marker;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Special;
using SeltaVel.Ui.Tips;
using System.Text;
using UnityEngine;
using SeltaVel.Ui.Special.InfoStore;

namespace SeltaVel.Ftd.Weapons
{
    /// <summary>
    /// Subclasses extend behaviour through the virtual hooks WeaponStart, WeaponCheckDirection,
    /// WeaponCheckDirectionWhenNotAbleToContinue and WeaponFire, rather than by overriding
    /// BlockStart, which is sealed.
    /// </summary>
    public class ConstructableWeapon : Block, IACB_Fire, IAntiMissiles, IBlockWithFirepowerStats, ISyncedWeapon

    {
        public static ILocFile _locFile = Loc.GetFile("Weapons_ConstructableWeapon");

        /// <summary>
        /// Created in BlockStart. Fire wraps FMR.Gunner with it, so material destroyed and ammo or
        /// energy used by this weapon's shots come back through the OnXxxByUs callbacks into
        /// DamageLog.
        /// </summary>
        public WeaponDamageLogger WeaponsDamageLogger;

        protected float _reloadTime;

        /// <summary>
        /// When this is true, CheckMaterialFiringLimiation compares stored resources against
        /// WeaponData.MinResorucePercentBeforeFiring before every shot.
        /// </summary>
        public bool IsStorageRestrictionBeforeFiring => IsAmmoRestriction || IsEnergyRestriction;

        public virtual Vector3 GetVehicleVelocityToUseForAimingAndFiring()
        {
            return this.MainConstruct.PartPhysicsRestricted.iVelocities.VelocityVector;
        }

        /// <summary>
        /// When false, a successful Fire does not stamp _lastFireTime, so Fire's reload check and
        /// TagWeaponStatus keep measuring from the last time something else stamped it.
        /// </summary>
        protected virtual bool WeaponFireSetsLastFired => true;

        /// <summary>
        /// When true, the reload time is mirrored into WeaponData.SavedReloadTime, and BlockStart
        /// hooks changes of that saved value back into ReloadTime.
        /// </summary>
        protected virtual bool IsSaveReloadTime => false;

        public float ReloadTime
        {
            get
            {
                return _reloadTime;
            }
            set
            {
                // With saving on, a value approximately equal to the current one is not written
                // again, so a value echoed back through OnReloadTimeChange does not write
                // SavedReloadTime a second time.
                if (IsSaveReloadTime)
                {
                    if (!Mathf.Approximately(_reloadTime, value))
                    {
                        _reloadTime = value;
                        WeaponData.SavedReloadTime.Us = _reloadTime;
                    }
                }
                else
                {
                    _reloadTime = value;
                }

                // Runs on every assignment, including ones the approximate-equality check skipped.
                ReloadTimeChanged();
            }
        }

        protected virtual void ReloadTimeChanged()
        {
        }

        public virtual bool IsAA => false;

        public WeaponFiringArc FiringArc { get; set; } = new WeaponFiringArc(1u);

        public WeaponData WeaponData { get; set; } = new WeaponData(2u);

        public WeaponSyncData WeaponSyncData { get; set; } = new WeaponSyncData(9846u);

        public DamageLog DamageLog { get; set; } = new DamageLog(6210u);

        public Vector3 ExpectedHitPosition {get; private set;}

        public float ExpectedHitTime { get; private set; }

        protected virtual float speed { get; set; }

        /// <summary>
        /// Acts as a latch that stays true for 0.1 s after it was last set true. For example, set
        /// at time 12.00, it reads true at 12.05 and false at 12.10. Setting it false moves the
        /// stamp to -10000, so the difference is far above 0.1.
        /// </summary>
        public bool ShouldWeHitMissiles
        {
            get => GameTimer.Instance.TimeCache - _shouldHitMissilesTime < 0.1f; //is less than a tenth of a second passed
            set
            {
                if (value) _shouldHitMissilesTime = GameTimer.Instance.TimeCache;
                else _shouldHitMissilesTime = -10000f;
        }
        }
        private float _shouldHitMissilesTime = -10000f;

        public virtual float GetAmmoPerSec()
        {
            return 0;
        }

        public virtual float GetPowerUsed()
        {
            return 0;
        }

        public virtual float GetProjectileHealthPerSec()
        {
            return 0f;
        }
        /// <summary>
        /// Counts down in RunFixedUpdate, and Fire refuses with CantFireReason.Waiting while it is
        /// above zero. It stops decrementing once it reaches zero or slightly below.
        /// </summary>
        public float HoldFireFor = SharedWeaponConstants.HoldFireSecsAfterInit;
        public virtual void RunFixedUpdate(ITimeStep dt)
        {
            // A load of the synced weapon is attempted on every fixed tick, before the hold-fire
            // countdown.
            WeaponSyncData.TryLoadSyncedWeapon(MainConstruct.MainWeaponsRestricted);
            if (HoldFireFor > 0)
            {
                HoldFireFor -= dt.DeltaTime;
            }
        }

        public virtual AimingArcType GetAimingArcType()
        {
            return AimingArcType.OnlyLow;
        }

        public virtual void SetFuseTime(float time)
        {

        }

        public virtual void InformOfTargetAltitude(float altitude)
        {

        }

        /// <summary>
        /// Only the expected hit position and time are stored here. The target, position return and
        /// arc flag are left for overrides.
        /// </summary>
        public virtual void InformOfTarget(I_Targetable C, IPositionReturn iPos,
            Vector3 expectedHitPosition, float expectedHitTime = 0, bool aimedWithHighArc = false)
        {
            ExpectedHitPosition = expectedHitPosition;
            ExpectedHitTime = expectedHitTime;
        }

        protected IControllingWeapon controlScript;


        public void SetControlScript(IControllingWeapon instance)
        {
            controlScript = instance;
        }

        public void NullControlScript()
        {
            controlScript = null;
        }



        public GameTime _lastFireTime = new GameTime();
        public float LastAimed;
        public int LastAimPrio;

        public virtual Vector3 GetFirePoint(float extraMargin = 0)
        {
            return GameWorldPosition;
        }

        public virtual Vector3 GetFireDirection()
        {
            return GameWorldForwards;
        }



        /// <summary>
        /// Clears a controller that reports IsNull, so later calls return null straight away
        /// without asking it again.
        /// </summary>
        public IControllingWeapon GetControlScript()
        {
            if (controlScript != null)
            {
                if (!controlScript.IsNull)
                {
                    return controlScript;
                }
                else
                {
                    controlScript = null;
                }
            }

            return null;
        }

        public bool IsControlLocal()
        {
            IControllingWeapon icw = GetControlScript();
            // Returns false without a controller. Otherwise control is local when the controller
            // belongs to this machine's network player, or in single player whoever holds it.
            return icw != null && (icw.NetPlayer == SeltaVel.Core.Net.NetworkPlayer || SeltaVel.Core.Net.NetworkType == SeltaVel.Core.NetworkType.SinglePlayer);
        }


        /// <summary>
        /// Independent control counts for one second after TimeWhenIndependentlyControlled was last
        /// stamped.
        /// </summary>
        public bool IsCurrentlyUnderIndependendControl => TimeWhenIndependentlyControlled.Since < 1f;
        public GameTime TimeWhenIndependentlyControlled = new GameTime();

        /// <summary>
        /// Checks in order: recent independent control, then the control script for this weapon's
        /// slot mask, then any fire control computer sending commands to that slot. Fire control
        /// computers skip the last scan. Unlike GetControlScript, this leaves a stale controller in
        /// place.
        /// </summary>
        public bool IsBeingControlled()
        {
            bool consideredControlled = false;
            if (IsCurrentlyUnderIndependendControl)
            {
                consideredControlled = true;
            }
            else
            {
                if (controlScript != null)
                {
                    if (!controlScript.IsNull)
                    {
                        consideredControlled =
                            controlScript.IsControllingRightNow((int)WeaponData.WeaponSlotMask);
                    }
                }

                if (!consideredControlled)
                {
                    if (WeaponType != enumWeaponType.fireControlComputer)
                    {
                        var fcc = GetConstructable().iBlockTypeStorage.FireControlComputerStore.Blocks;

                        foreach (FireControlComputer fireControlComp in fcc)
                        {
                            if (fireControlComp.IsSendingCommandsToWeaponsInSlot((int)WeaponData.WeaponSlotMask))
                            {
                                consideredControlled = true;
                                break;
                            }
                        }
                    }
                }
            }

            return consideredControlled;
        }

        public override float GetPriority()
        {
            return 5f;
        }

        public void DisplayFOFM()
        {
            // The marker takes the azimuth and elevation limits and the FlipAz flag straight from
            // FiringArc, and follows the rotation chosen by GetRotationForFofm.
            R_Core.FieldOfFireMarker.GetSingleton().SetMarker(
                GetRotationForFofm(FiringArc.IsRelativeToParent,(this is Turrets)), new PositionReturnBlock(this),
    FiringArc.MinPlatformAz, FiringArc.MaxPlatformAz, FiringArc.MinPlatformEl, FiringArc.MaxPlatformEl, FiringArc.FlipAz);

        }

        /// <summary>
        /// For arcs relative to the parent on a subconstruct, a turret uses the rotation of its
        /// subconstruct's parent, and any other weapon uses the subconstruct itself. Every other
        /// case uses the main construct. CheckDirection uses the same rotation for the arc test.
        /// </summary>
        public IRotationReturn GetRotationForFofm(bool isRelativeToParent,bool isATurret)
        {
            if (isRelativeToParent)
            {
                if (IsOnSubConstructable)
                {
                    if (isATurret)
                    {
                        return new RotationReturnConstruct(GetSubConstruct().Parent);
                    }
                    return new RotationReturnConstruct(GetSubConstruct() as AllConstruct);
                }
            }

            return new RotationReturnConstruct(MainConstruct as MainConstruct);
        }

        public void HideFOFM()
        {
        }

        public void RationaliseParameters()
        {
            FiringArc.RationaliseParameters();
        }

        public override void ItemSet()
        {
            base.ItemSet();
            // Item variables that are absent default to 0. ReloadTime is set through its property,
            // so saving and ReloadTimeChanged apply here too.
            WeaponData.RequiredAccuracy.ControlSyncType(item.Code.Variables.GetFloat("RequiredAccuracy", 0));
            speed = item.Code.Variables.GetFloat("Speed", 0);
            ReloadTime = item.Code.Variables.GetFloat("ReloadTime", 0);
        }

        /// <summary>
        /// Mirrors the firing arc for the given plane. For forwardup, azimuth -30..60 becomes
        /// -60..30. For forwardright, elevation 10..40 becomes -40..-10.
        /// </summary>
        public virtual void Flip(MirrorPlane plane)
        {
            switch (plane)
            {
                case MirrorPlane.forwardup:

                    float maxel = FiringArc.MaxPlatformAz;
                    FiringArc.MaxPlatformAz.Us = -FiringArc.MinPlatformAz;
                    FiringArc.MinPlatformAz.Us = -maxel;
                    break;
                case MirrorPlane.rightup:

                    // When both azimuth bounds share a sign, the range is reflected through 180
                    // and its ends swap, so 30..60 becomes 120..150, since 180-60=120 and
                    // 180-30=150. Otherwise each bound is reflected on its own and FlipAz is
                    // toggled.
                    if (Math.Sign(FiringArc.MinPlatformAz) == Math.Sign(FiringArc.MaxPlatformAz))
                    {
                        float maxel2 = FiringArc.MaxPlatformAz;
                        FiringArc.MaxPlatformAz.Us = Angles.FixRot180To180(180 - FiringArc.MinPlatformAz);
                        FiringArc.MinPlatformAz.Us = Angles.FixRot180To180(180 - maxel2);
                    }
                    else
                    {

                        FiringArc.FlipAz.Us = !FiringArc.FlipAz;
                        FiringArc.MaxPlatformAz.Us = Angles.FixRot180To180(180 - FiringArc.MaxPlatformAz);
                        FiringArc.MinPlatformAz.Us = Angles.FixRot180To180(180 - FiringArc.MinPlatformAz);
                    }

                    break;

                case MirrorPlane.forwardright:
                    float maxel3 = FiringArc.MaxPlatformEl;
                    FiringArc.MaxPlatformEl.Us = -FiringArc.MinPlatformEl;
                    FiringArc.MinPlatformEl.Us = -maxel3;
                    break;
            }
        }

        public sealed override void BlockStart()
        {
            // Sealed so that WeaponStart always runs after the logger and the saved-reload hook
            // exist.
            base.BlockStart();
            WeaponsDamageLogger = new WeaponDamageLogger(OnMaterialDestroyedByUs, OnAmmoUsedByUs, OnEnergyUsedByUs);
            if (IsSaveReloadTime)
            {
                // Feeds later changes of the saved value back into ReloadTime through
                // OnReloadTimeChange.
                WeaponData.SavedReloadTime.SetChangeAction((newValue, oldValue, type) => OnReloadTimeChange(newValue), true, false);
            }
            WeaponStart();
        }

        void OnEnergyUsedByUs(float used)
        {
            // The logger may still report after the block is deleted; these updates are dropped
            // then. PrepForDelete also disables the logger.
            if (!IsDeleted)
            {
                DamageLog.EnergyExpended.Us += used;
            }
        }

        void OnAmmoUsedByUs(float used)
        {
            if (!IsDeleted)
            {
                DamageLog.AmmoExpended.Us += used;
            }
        }

        void OnMaterialDestroyedByUs(float materialsDestroyed)
        {
            if (!IsDeleted)
            {
                DamageLog.MaterialsDestroyed.Us += materialsDestroyed;
            }
        }

        private void OnReloadTimeChange(float newValue)
        {
            if(IsSaveReloadTime) ReloadTime = newValue;
        }

        /// <summary>
        /// v.x packs the arc flags. Above 50 means relative to the parent and 100 is taken off. The
        /// remainder's tens digit turns limitations on and its ones digit flips azimuth: 111 gives
        /// relative, limited and flipped. A remainder other than 0, 1, 10 or 11 leaves both flags
        /// as they were.
        /// </summary>
        public override void SetParameters1(Vector4 v)
        {
            if (v.x > 50)
            {
                FiringArc.IsRelativeToParent.Us = true;
                v.x -= 100;
            }
            else
            {
                FiringArc.IsRelativeToParent.Us = false;
            }

            if (v.x == 0)
            {
                FiringArc.LimitationsEnabled.Us = false;

                FiringArc.FlipAz.Us = false;
            }
            else if (v.x == 1)
            {
                FiringArc.LimitationsEnabled.Us = false;

                FiringArc.FlipAz.Us = true;
            }
            else if (v.x == 10)
            {
                FiringArc.LimitationsEnabled.Us = true;

                FiringArc.FlipAz.Us = false;
            }
            else if (v.x == 11)
            {
                FiringArc.LimitationsEnabled.Us = true;

                FiringArc.FlipAz.Us = true;
            }


            WeaponData.FiringDelay.Us = v.y;
            // Required accuracy below 0.1 is ignored, and the previous value is kept.
            if (v.z >= 0.1f)
            {
                WeaponData.RequiredAccuracy.Us = v.z;
            }

            // v.w is a slot index turned into a mask with bit 0 always set: v.w = 3 gives 8 | 1 =
            // 9.
            WeaponData.WeaponSlotMask.Us = 1 << (int)v.w | 1;
    }

        /// <summary>
        /// Writes the azimuth limits from x and y and the elevation limits from z and w, without
        /// reordering or range checks.
        /// </summary>
        public override void SetParameters2(Vector4 v)
        {
            FiringArc.MinPlatformAz.Us = v.x;
            FiringArc.MaxPlatformAz.Us = v.y;

            FiringArc.MinPlatformEl.Us = v.z;
            FiringArc.MaxPlatformEl.Us = v.w;
        }

        public virtual void WeaponStart()
        {
        }

        public virtual float GetSpeed()
        {
            return speed;
        }

        public virtual bool UseGravity()
        {
            return true;
        }

        public virtual enumWeaponType WeaponType => enumWeaponType.cannon;

        public Vector3 PointBeingTargetted {get; private set; }

        public int lastWSRCode;

        public virtual void CheckDirection(WeaponStatusReturn WSR)
        {
            // Each WeaponStatusReturn is handled at most once per weapon, through its UniqueCode,
            // so this weapon adds to the slot count once.
            if (lastWSRCode == WSR.UniqueCode) return;
            int slot = WSR.Slot;
            Vector3 dir = WSR.GetDirectionFromHere(GameWorldPosition);
            PointBeingTargetted = WSR.GetAimPoint();
            lastWSRCode = WSR.UniqueCode;
            // The count is added before the arc test, so out-of-arc weapons are still counted for
            // the slot mask.
            WSR.AddToCount((int)WeaponData.WeaponSlotMask, WeaponsInSlot);
            // Out of arc, both flags are cleared and the status is tagged whatever the slot. Only
            // in-slot weapons hear about it through WeaponCheckDirectionWhenNotAbleToContinue.
            if (!FiringArc.CheckArc(dir,GetRotationForFofm(FiringArc.IsRelativeToParent,(this is Turrets)).Rotation))
            {
                canFire = false;
                canAim = false;
                if (WeaponData.HasSlot(slot))
                {
                    WeaponCheckDirectionWhenNotAbleToContinue(WSR);
                }
                TagWeaponStatus(WSR);
                return;
            }

            // In arc, only in-slot weapons get WeaponCheckDirection, which is expected to set
            // canFire and canAim before tagging.
            if (WeaponData.HasSlot(slot))
            {
                WeaponCheckDirection(WSR);
                TagWeaponStatus(WSR);
            }
        }

        public virtual void WeaponCheckDirectionWhenNotAbleToContinue(WeaponStatusReturn WSR)
        {
            
        }
        public virtual int WeaponsInSlot => 1;

        public bool canAim;

        public bool canFire;

        /// <summary>
        /// canFire survives only if it was already true and the reload time has passed. Fire
        /// readiness is always reported with a count of 1, but aim is reported only when canAim is
        /// true.
        /// </summary>
        public virtual void TagWeaponStatus(WeaponStatusReturn WSR)
        {
            if ((_lastFireTime.Since >= ReloadTime) && canFire)
            {
                canFire = true;
            }
            else
            {
                canFire = false;
            }

            if (canFire)
            {
                WSR.CanFire(WeaponType,1);
            }
            else
            {
                WSR.CantFire(WeaponType,1);
            }

            if (canAim)
            {
                WSR.CanAim(WeaponType,1);
            }
        }

        public virtual void WeaponCheckDirection(WeaponStatusReturn WSR)
        {
        }

        public virtual void Fire(FiredMunitionReturn FMR, bool IsManualFire = false)
        {
            // The checks run cheapest and most specific first. A wrong slot is ignored when
            // ForceFire is set. The failsafe and terrain refusals return without CantFire, and the
            // failsafe message is shown only for the local player's team.
            if (!WeaponData.HasSlot(FMR.WeaponSlot) && !FMR.ForceFire)
            {
                FMR.CantFire(CantFireReason.WrongWeaponSlot);
                return;
            }

            if (HoldFireFor > 0)
            {
                FMR.CantFire(CantFireReason.Waiting);
                return;
            }

            if (_lastFireTime.Since < ReloadTime)
            {
                FMR.CantFire(CantFireReason.NotReloaded);
                return;
            }

            if (!FMR.FAILSAFE(this))
            {
                if (GetTeam() == GAME_STATE.MyTeam)
                {
                    InfoStore.Add(item.ComponentId.Name, _locFile.Get("Info_HoldingFireDueToFailsafe", " holding fire due to failsafe", true));
                }

                return;
            }

            if (!FMR.TERRAINCHECK(this))
            {
                return;
            }

            if (!CheckMaterialFiringLimiation(FMR))
                return;

            // Resets the fired flag so that GetFired reflects only this weapon's WeaponFire call,
            // which then decides whether _lastFireTime is stamped.
            FMR.NotFired();
            FMR.Gunner = WeaponsDamageLogger.Decorate(FMR.Gunner);
            WeaponFire(FMR);

            if (FMR.GetFired() && WeaponFireSetsLastFired)
            {
                _lastFireTime.Now();
            }
        }

        public virtual bool CheckMaterialFiringLimiation(FiredMunitionReturn FMR)
        {
            // Stored fractions are scaled to percent before the comparison. For example, a
            // fraction of 0.25 gives 25, which is below a 30 minimum, so the shot is refused with
            // NotEnoughStoredAmmo.
            if (IsAmmoRestriction && 100.0f * MainConstruct.GetForce().Material.GetFraction(0) < WeaponData.MinResorucePercentBeforeFiring)
            {
                FMR.CantFire(CantFireReason.NotEnoughStoredAmmo);
                return false;
            }

            if (IsEnergyRestriction && 100.0f * MainConstruct.GetForce().Energy.GetFraction(0) < WeaponData.MinResorucePercentBeforeFiring)
            {
                FMR.CantFire(CantFireReason.NotEnoughStoredEnergy);
                return false;
            }

            return true;
        }

        public virtual void WeaponFire(FiredMunitionReturn munitionList)
        {
        }

        public virtual float GetRelationshipToAngle(float theirForwards)
        {
            //Get rid of our rotation, get THEIR rotation add on OURS and snap to the nearest 90 degrees
            float ourForwards = LocalRotation.eulerAngles.y;
            // Rounds to the nearest multiple of 90. For ours 100 and theirs 0, 100/90 ≈ 1.11
            // rounds to 1, giving 90.
            return Mathf.Round((ourForwards - theirForwards) / 90) * 90;
        }

        public override void InitialiseAfterFirstPlaced(bool isPlacedAsPrefab)
        {
            base.InitialiseAfterFirstPlaced(isPlacedAsPrefab);
            // Prefab placements get no new id or registration here, and turrets and fire control
            // computers are never registered by this path.
            if(!isPlacedAsPrefab)
            {
                if (!(this is Turrets) && !(this is FireControlComputer))
                {
                    IdSet.Id.Us = MainConstruct.MainWeaponsRestricted.GetNextId();
                    MainConstruct.MainWeaponsRestricted.RegisterWeapon(this);
                }
            }
        }

        /// <summary>
        /// Weapons other than turrets and fire control computers skip the base prefab handling
        /// entirely.
        /// </summary>
        public override void PlacedAsPrefab()
        {
                if (this is Turrets || this is FireControlComputer)
                {
                    base.PlacedAsPrefab();
                }
        }

        protected override void AfterLoad(Version blockVersion = null)
        {
            base.AfterLoad(blockVersion);
            // Registers on load without allocating a new id, unlike InitialiseAfterFirstPlaced.
            if (!(this is Turrets)&&!(this is FireControlComputer))
            {
                MainConstruct.MainWeaponsRestricted.RegisterWeapon(this);
            }

            WeaponSyncData.AfterLoad();
        }

        public string GetIdForName(bool forMainBlock = true)
        {
            string para = "";
            if (!forMainBlock)
            {
                para = _locFile.Get("String_WeaponIdIsFor", "weapon ", true);
            }

            // For example, with forMainBlock false it yields " (<color=white>weapon " followed by
            // the parsed name and "</color>)".
            return " (<color=white>" + para + IdSet.ParseName(true) + "</color>)";
        }

        protected override void AppendToolTip(ProTip tip)
        {
            base.AppendToolTip(tip);
            const int weight = 600;

            string slot = WeaponData.DescribeSlotMask();
            StringBuilder sb = new StringBuilder();

            FtdKeyMap ftdKeyMap = ProfileManager.Instance.GetModule<FtdKeyMap>();

            sb.Append(_locFile.Format("String_WeaponSlot", "Weapon slot: <b>{0}</b>\n", slot));
            sb.Append(string.Format(_locFile.Get("String_NoAvatarItem", "<b>{0}</b> or <b>{1}</b> to fire (as long as no avatar item (e.g. binoculars) are bound to the same key)\n", true), ftdKeyMap.GetKeyDef(KeyInputsFtd.Weapons_Fire), ftdKeyMap.GetKeyDef(KeyInputsFtd.WeaponsUI_Fire)));
            sb.Append(_locFile.Format("String_SelectControlledWeaponSlot", "<b>Mouse</b> to aim and <b>Mouse wheel</b> to select controlled weapon slot"));

            tip.Add(SeltaVel.Ui.Tips.Position.Right, new ProTipSegment_Text(weight, sb.ToString()));
            // Hovering the tooltip also shows the field-of-fire marker when GUIs are shown and the
            // arc is limited.
            if (GuiDisplayBase.displayGUIs)
            {
                if (FiringArc.LimitationsEnabled)
                {
                    DisplayFOFM();
                }
            }


            AddQMenuTip(tip);
        }

        public static void AddQMenuTip(ProTip tip)
        {
            FtdKeyMap ftdKeyMap = ProfileManager.Instance.GetModule<FtdKeyMap>();
            tip.SetSpecial_Interaction(_locFile.Format("Tip_Press0ToModify", "Press <<{0}>> to modify the weapon", ftdKeyMap.GetKeyDef(KeyInputsFtd.BuildMode_Qmenu).ToString()));
        }

        public override void CheckStatus(IStatusUpdate updater)
        {
            base.CheckStatus(updater);
            if (WeaponType != enumWeaponType.fireControlComputer)
            {
                bool controlled = false;
                Turrets TURR = GetRelatedTurret();
                // Scans every local weapon controller for this weapon or its related turret. The
                // break leaves only the inner loop, so a later matching controller overwrites
                // CurrentLwc and the last match wins.
                for (int i = 0; i < MainConstruct.iBlockTypeStorage.LocalWeaponControllerStore.Blocks.Count; i++)
                {
                    AiWeaponControlBlock c = MainConstruct.iBlockTypeStorage.LocalWeaponControllerStore.Blocks[i];
                    for (int j = 0; j < c.Weapons.Count; j++)
                    {
                        ConstructableWeapon w = c.Weapons[j];

                        if (w == this || w == TURR)
                        {
                            CurrentLwc = c;
                            controlled = true;
                            break;
                        }
                    }
                }

                if (!controlled) updater.FlagWarning(this, _locFile.Get("Warning_NotControlled", "Not controlled by AI", true));
            }
        }

        public AiWeaponControlBlock CurrentLwc;

        /// <summary>
        /// Returns this block if it is a turret, otherwise the active block of its subconstruct
        /// when that is a turret, and null in any other case.
        /// </summary>
        public Turrets GetRelatedTurret()
        {
            Turrets ret = this as Turrets;
            if (null == ret)
            {
                //Is a turret with a controller under it, controlling it?
                if (IsOnSubConstructable)
                {
                    ret = GetSubConstruct().ActiveBlock as Turrets;
                }
            }

            return ret;
        }

        public override void StateChanged(IBlockStateChange change)
        {
            base.StateChanged(change);
            // The weapon is added to the weaponry registry and controller processing while
            // available to the construct, and removed when lost.
            if (change.IsAvailableToConstruct)
            {
                GetConstructableOrSubConstructable().WeaponryRestricted.RegisterWeapon(this);
                GetConstructable().LwcProcessingRestricted.AddWeapon(this);
            }
            else if (change.IsLostToConstructOrConstructLost)
            {
                GetConstructableOrSubConstructable().WeaponryRestricted.UnregisterWeapon(this);
                GetConstructable().LwcProcessingRestricted.RemoveWeapon(this);
            }

            // Only permanent removal clears it from the main weapon registry and releases its
            // controller.
            if (change.IsPermanentlyRemovedOrConstructDestroyed)
            {
                MainConstruct.MainWeaponsRestricted.ClearWeapon(this);
                if (controlScript != null)
                {
                    controlScript.RemoveControl(this);
                }
            }
        }

        public override string ToString()
        {
            return $"{GetType()} {IdSet.Id.Us}";
        }

        public override void PrepForDelete()
        {
            WeaponsDamageLogger.Disabled = true;
            base.PrepForDelete();
        }

        /// <summary>
        /// Sets canFire from whether the target direction, in local space, lies in the forward
        /// quadrant. canAim is left unchanged for the caller to set.
        /// </summary>
        protected void _QuadrantBasedCheckDirection(WeaponStatusReturn WSR)
        {
            
            Vector3 dir = WSR.GetDirectionFromHere(GameWorldPosition);
            Vector3 localDir = GlobalDirectionToLocalDirection(dir);
            canFire = Angles.Quadrant(Vector3.forward, localDir);
        }

        public ISyncedWeapon SyncedWeapon => WeaponSyncData.SyncedWeapon;

        public float TimeSinceFired => _lastFireTime.Since;

        public ulong SyncBlockedAtFrame => WeaponSyncData.SyncBlockedAtFrame;

        /// <summary>
        /// By default the ammo limit applies and the energy limit does not.
        /// </summary>
        public virtual bool IsAmmoRestriction { get; } = true;

        public virtual bool IsEnergyRestriction { get; } = false;

        public virtual float GPPUsed { get; } = 0f;
    }
}
