/*
 * Fuel tank part in the fuel-and-control category. It reports the fuel load as its LoadType and
 * takes its health modifier from that load; mass, drag and volume keep the base defaults.
 */
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Missiles.Components
{
    public class MissileFuel:MissileComponent
    {
        public const enumMissileComponentType ComponentType = enumMissileComponentType.FuelTank;

        public override enumMissileComponentCategory Category
        {
            get
            {
                return enumMissileComponentCategory.FuelAndControl;
            }
        }

        public static ILocFile _locFile;

        public override string Name
        {
            get
            {
                return _locFile.Get("SpecialName", "Fuel tank");
            }
        }

        public override string Description
        {
            get
            {
                return _locFile.Get("SpecialDescription",
                    "Fuel tanks allow thrusters and propellers to function for longer periods.");
            }
        }


        protected override string MeshPath
        {
            get
            {
                return "R_Missiles/missile body";
            }
        }

        /// <summary>
        /// Follows the fuel load's health value instead of the base 0.4.
        /// </summary>
        public override float HealthModifier
        {
            get
            {
                return LoadType.HealthModifier;
            }
        }

        /// <summary>
        /// Always the fuel load, so HealthModifier never dereferences null.
        /// </summary>
        public override MissileLoad LoadType
        {
            get
            {
                return MissileLoad.Fuel;
            }
        }

        /// <summary>
        /// Loads the localisation file before Name or Description are read.
        /// </summary>
        static MissileFuel()
        {
            _locFile = Loc.GetFile("Missile_Fuel");
        }

        public MissileFuel(MissileSize size, UIParameterBag bag):base(size, bag)
        {
        }
    }
}
