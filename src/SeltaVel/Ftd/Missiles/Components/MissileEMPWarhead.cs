/*
 * Warhead part whose LoadType is the EMP load; that load also supplies its health modifier. Apart
 * from its texts and mesh, it adds nothing to the base component's behaviour.
 */
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Missiles.Components
{
    public class MissileEMPWarhead:MissileComponent
    {
        public const enumMissileComponentType ComponentType = enumMissileComponentType.EmpWarhead;

        public override enumMissileComponentCategory Category
        {
            get
            {
                return enumMissileComponentCategory.Warhead;
            }
        }

        public static ILocFile _locFile;

        public override string Name => _locFile.Get("SpecialName", "EMP warhead");

        public override string Description => _locFile.Get("SpecialDescription", "EMP warheads can cause massive destruction in susceptible components such as AI and shields blocks.");


        protected override string MeshPath => "R_Missiles/missile EMP warhead";

        /// <summary>
        /// Taken from the EMP load definition instead of the base value 0.4, so health follows the
        /// load.
        /// </summary>
        public override float HealthModifier
        {
            get
            {
                return LoadType.HealthModifier;
            }
        }

        /// <summary>
        /// Non-null here, unlike the base, which HealthModifier depends on.
        /// </summary>
        public override MissileLoad LoadType
        {
            get
            {
                return MissileLoad.EMP;
            }
        }

        /// <summary>
        /// Loads this part's localisation file before Name or Description are read.
        /// </summary>
        static MissileEMPWarhead()
        {
            _locFile = Loc.GetFile("Missile_EMPWarhead");
        }


        public MissileEMPWarhead(MissileSize size, UIParameterBag bag):base(size, bag)
        {
        }
    }
}
