/*
 * Pulls a mine or missile toward a block on a nearby vehicle once a start delay has passed. Run is
 * polled each update and first waits out the delay. It then rescans, at most every half second,
 * while the current block is missing, deleted or out of range. Finally it applies a force toward
 * the chosen block that weakens with distance. FindTargetsInRange and GetBlock fill the shared
 * BToAimAt and CToAimAt fields, which Run and RangeToCurrentTarget read.
 */
using System;
using System.Runtime.CompilerServices;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SeltaVel.Ftd.Missiles.Components
{
    public class MissileMagnet : MissileComponent
    {
        public static ILocFile _locFile;

        public const enumMissileComponentType ComponentType = enumMissileComponentType.MAGNET;

        static MissileMagnet()
        {
            _locFile = Loc.GetFile("Missile_Magnet");
        }

        public override enumMissileComponentCategory Category
        {
            get
            {
                return enumMissileComponentCategory.Utility;
            }
        }

        public override string Name
        {
            get
            {
                return _locFile.Get("SpecialName", "Magnet (for mines)", true);
            }
        }

        public override string Description
        {
            get
            {
                return _locFile.Get("SpecialDescription", "The magnet will be attracted to the centre of mass of nearby vehicles (metallic or not). Useful for mines and depth charges. It activates after 10 seconds.", true);
            }
        }

        protected override string MeshPath
        {
            get
            {
                return "R_Missiles/missile magnet";
            }
        }

        public MainConstruct CToAimAt;

        public Block BToAimAt;

        public float Range
        {
            get
            {
                return this.parameters[0].Value;
            }
        }
        
        public float StartDelay
        {
            get
            {
                return this.parameters[1].Value;
            }
        }

        public float _findTargetsLastCheckTime;

        public float _findTargetsUpdateTime = 0.5f;

        private float _forcePerSecond;

        public MissileMagnet(MissileSize size, UIParameterBag bag)
            : base(size, bag)
        {
            // The force grows with the size's efficiency modifier; Run later scales it by frame
            // time and by falloff.
            this._forcePerSecond = MissileConstants.BaseMagnetForce * this.Size.EfficiencyModifier;
            // The default range grows with the square root of scale, so scale 4 gives twice the
            // base range. The slider itself spans 5 to 100 m.
            float defaultRange = MissileConstants.BaseMagnetRange * Mathf.Sqrt(this.Size.Scale);
            this.parameters.Add(_locFile.Get("Param_MagnetRange", "Magnet range", true), _locFile.Get("Param_MagnetRange_Desc", "Magnet will be attracted to targets within this range", true), 5f, 100f, defaultRange, 0.5f, _locFile.Get("Param_MagnetRange_Format", "{0}m", true));
            this.parameters.Add(_locFile.Get("Param_StartTime", "Start time", true), _locFile.Get("Param_StartTime_Desc", "Magnet will activate after this much time has passed", true), 3f, 30f, 10f, 0.1f, _locFile.Get("Param_StartTime_Format", "{0}s", true));
        }

        private Block GetBlock(MainConstruct C)
        {
            Vector3 position = Position;
            // Up to 10 random alive blocks are tried, and the first one within Range is returned.
            // A vehicle with few blocks close by can therefore yield null even when it is near.
            for (int i = 0; i <10; i++)
            {
                Block randomBlock = C.AllBasicsRestricted.AliveAndDead.GetRandomBlock(t => t.IsAlive);
                if (randomBlock != null)
                {
                    if (Vector3.Distance(randomBlock.GameWorldPosition, position) < this.Range)
                    {
                        return randomBlock;
                    }
                }
            }
            return null;
        }

        private void FindTargetsInRange()
        {
            Vector3 position = Position;
            // Both fields are cleared first, so a scan that finds nothing leaves the magnet with
            // no target.
            this.BToAimAt = null;
            this.CToAimAt = null;
            foreach (MainConstruct construct in StaticConstructablesManager.constructables)
            {
                // Range is truncated to an int before negation, so 12.7 m becomes a margin of -12.
                // Every construct in the static list is tested, and a later match overwrites an
                // earlier one, so the last qualifying construct wins rather than the nearest.
                if (construct.AllBasicsRestricted.InBoundsGlobalMargin(position, -(int) Range))
                {
                    Block block = this.GetBlock(construct);
                    if (block)
                    {
                        BToAimAt = block;
                        CToAimAt = construct;
                    }
                }
            }
        }

        private float RangeToCurrentTarget()
        {
            // Returning infinity for a missing or deleted block makes the range test in Run true,
            // which forces a rescan.
            if (this.BToAimAt == null || this.BToAimAt.IsDeleted)
            {
                return float.PositiveInfinity;
            }
            return Vector3.Distance(this.BToAimAt.GameWorldPosition, Position);
        }

        public void Run()
        {
            if (this.Missile.TimeSinceLaunch < this.StartDelay)
            {
                return;
            }
            // A rescan needs both conditions: at least _findTargetsUpdateTime must have passed
            // since the last scan, and there must be no usable target within Range.
            if (GameTimer.Instance.TimeCache - this._findTargetsLastCheckTime > this._findTargetsUpdateTime && (this.BToAimAt == null || this.BToAimAt.IsDeleted || this.RangeToCurrentTarget() > this.Range))
            {
                this._findTargetsLastCheckTime = GameTimer.Instance.TimeCache;
                this.FindTargetsInRange();
            }
            if (BToAimAt != null && this.BToAimAt.IsNotDeleted)
            {
                Vector3 toTarget = this.BToAimAt.GameWorldPosition-Position;
                float distance = toTarget.magnitude;
                Vector3 direction = toTarget / distance;
                // Falloff is (R² - d²) / R², clamped to 0.1..1. With R = 50 and d = 30 it is 0.64;
                // at d = 0 it is 1; beyond about 47.4 m it stays at 0.1.
                float falloff = (this.Range * this.Range - distance * distance) / (this.Range * this.Range);
                falloff = Mathf.Clamp(falloff, 0.1f, 1f);
                this.Missile.Rigidbody.AddForceAtPosition(direction * this._forcePerSecond * Time.deltaTime * falloff, Position);
            }
        }
    }
}
