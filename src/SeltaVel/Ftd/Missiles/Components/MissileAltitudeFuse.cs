/*
 * Provides a fuse that reports when a missile should detonate after dropping below a set altitude.
 * The constructor registers one altitude parameter, with its range taken from the current world
 * layout. Run is polled to compare the missile's height with that altitude. Run arms the fuse the
 * first time the missile is above the threshold, so a missile launched below it never triggers.
 */
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Components
{
    public class MissileAltitudeFuse : MissileComponent
    {
        public static ILocFile _locFile;

        public const enumMissileComponentType ComponentType = enumMissileComponentType.ALTITUDE_SENSITIVE_FUSE;

        static MissileAltitudeFuse()
        {
            _locFile = Loc.GetFile("Missile_ProximityFuse");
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
                return _locFile.Get("SpecialName", "Altitude fuse", true);
            }
        }

        public override string Description
        {
            get
            {
                return _locFile.Get("SpecialDescription", "Altitude fuse. An altitude sensitive fuse to create bombs that explode at certain altitudes.", true);
            }
        }

        protected override string MeshPath
        {
            get
            {
                return "R_Missiles/missile fuse safety";
            }
        }

        protected override float VolumeUnitsFilled
        {
            get
            {
                return MissileSize.S.VolumeModifier;
            }
        }

        public float MinimumAltitude
        {
            get
            {
                return this.parameters[0].Value;
            }
        }

        public MissileAltitudeFuse(MissileSize size, UIParameterBag bag)
            : base(size, bag)
        {
            // These fallbacks give a range of -500 to 1000 when no world specification exists;
            // otherwise both ends come from the board layout's sensible limits.
            float defaultValue = 1000f;
            float minimumAltitude = -500f;
            if (WorldSpecification.i != null)
            {
                minimumAltitude = WorldSpecification.i.BoardLayout.SensibleMinimumAltitude;
                defaultValue = WorldSpecification.i.BoardLayout.SensibleMaximumAltitude;
            }
            // After the two texts the arguments are minimum, maximum, default and step. The slider
            // therefore spans the sensible minimum to the sensible maximum in steps of 5 and
            // starts at the minimum.
            this.parameters.Add(_locFile.Get("Param_MinAlt", "Minimum altitude", true), _locFile.Get("Param_MinAlt_Desc", "Missile will explode if it moves below this altitude. The fuse will not run if the missile has never exceeded this altitude.", true), minimumAltitude, defaultValue, minimumAltitude, 5f, _locFile.Get("Param_MinAlt_Format", "{0} m", true));
        }

        public bool Run()
        {
            Vector3 globalPosition = Position;
            // Only strictly above arms the fuse. With a 100 m threshold, a launch at 50 m stays
            // disarmed, a climb to 150 m arms it, and a later drop to 90 m returns true.
            if (globalPosition.y > this.MinimumAltitude)
            {
                this._runAltFuse = true;
            }
            return this._runAltFuse && globalPosition.y < this.MinimumAltitude;
        }

        private bool _runAltFuse = false;
    }
}
