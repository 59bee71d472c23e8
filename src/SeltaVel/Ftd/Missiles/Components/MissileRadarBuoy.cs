/*
 * Turns a decoy into a radar buoy. It gives off a radar-type signal at half the base decoy
 * strength and occupies a buoy holder on the launching vehicle. AffectMissileFlowDown claims the
 * first available holder after the base decoy setup. Destroy releases that holder after the base
 * teardown, so one holder is tied to the missile for its lifetime.
 */
using System.Linq;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Missiles.Components
{
    public class MissileRadarBuoy : MissileDecoy
    {
        public static ILocFile _locFile;

        public const enumMissileComponentType ComponentType = enumMissileComponentType.RADAR_BUOY_DECOY;

        static MissileRadarBuoy()
        {
            _locFile = Loc.GetFile("Missile_RadarBuoy");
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
                return _locFile.Get("SpecialName", "Radar buoy", true);
            }
        }

        public override string Description
        {
            get
            {
                return _locFile.Get("SpecialDescription", "The radar buoy is a piece of detection equipment that will detect above water vehicles if the missile is above the water or floating on the surface. It will report these detections back to the vehicle that fired it.", true);
            }
        }

        protected override string MeshPath
        {
            get
            {
                return "R_Missiles/missile radar buoy";
            }
        }

        protected override float DragModifier
        {
            get
            {
                return 5f;
            }
        }

        public override enumSignalType SignalType
        {
            get
            {
                return enumSignalType.Radar;
            }
        }

        protected override float BaseSignalStrength
        {
            get
            {
                return MissileConstants.BaseDecoySignalStrength / 2f;
            }
        }

        protected override bool UnderWater
        {
            get
            {
                return false;
            }
        }

        public MissileRadarBuoy(MissileSize size, UIParameterBag bag)
            : base(size, bag)
        {
        }

        public override bool CanBePlaced(MissileBlueprint blueprint, int position)
        {
            // Placement depends only on the blueprint being size M; the position argument is not
            // consulted.
            return blueprint.Size == MissileSize.M;
        }

        protected override void AffectMissileFlowDown()
        {
            base.AffectMissileFlowDown();
            // FirstOrDefault yields null when no holder is available, which makes the check below
            // false.
            this._buoyHolder = this.Missile.LaunchPad.MainConstruct.iBlockTypeStorage.RadarBuoyHolders.Blocks.FirstOrDefault(t => t.IsAvailable);
            if (this._buoyHolder)
            {
                this._buoyHolder.UsedBy(this.Missile, this);
                return;
            }
            // When no holder is free, the error is logged and the buoy continues without one;
            // Destroy then has nothing to release.
            AdvLogger.LogError("Why is the buoy holder not available?", LogOptions.LogToString);
        }

        public override void Destroy()
        {
            base.Destroy();
            // The holder may already be deleted when the missile is destroyed, so both its
            // existence and IsNotDeleted are checked before it is released.
            if (this._buoyHolder && this._buoyHolder.IsNotDeleted)
            {
                this._buoyHolder.NoLongerUsedBy(this.Missile);
            }
        }

        private BuoyHolder _buoyHolder;
    }
}
