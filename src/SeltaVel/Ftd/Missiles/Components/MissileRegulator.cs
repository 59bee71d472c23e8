/*
 * Declares the regulator as a utility component with only a name, description and mesh. It adds no
 * parameters and overrides none of the flight hooks used by the other components here. The
 * lifetime gain named in its description is therefore not computed in this class.
 */
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Components
{
    public class MissileRegulator : MissileComponent
    {
        public static ILocFile _locFile;

        public const enumMissileComponentType ComponentType = enumMissileComponentType.REGULATOR;

        static MissileRegulator()
        {
            _locFile = Loc.GetFile("Missile_Regulator");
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
                return _locFile.Get("SpecialName", "Regulator", true);
            }
        }

        public override string Description
        {
            get
            {
                return _locFile.Get("SpecialDescription", "Each regulator extends the missile's lifetime by 100% of the default.", true);
            }
        }

        protected override string MeshPath
        {
            get
            {
                return "R_Missiles/missile regulator";
            }
        }

        /// <summary>
        /// Passes size and bag straight to the base, leaving the parameter list as the base class
        /// builds it.
        /// </summary>
        public MissileRegulator(MissileSize size, UIParameterBag bag)
            : base(size, bag)
        {
        }
    }
}
