/*
 * Fin part in the fuel-and-control category. Its only numeric change from the base is a drag
 * modifier of 2, which doubles its Drag; everything else is inherited.
 */
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Missiles.Components
{
    public class MissileFins:MissileComponent
    {
        public const enumMissileComponentType ComponentType = enumMissileComponentType.Fin;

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
                return _locFile.Get("SpecialName", "Fins");
            }
        }

        public override string Description
        {
            get
            {
                return _locFile.Get("SpecialDescription",
                    "Provides manoeuvrability. Fins further away from the center of the missile are more effective.");
            }
        }


        protected override string MeshPath
        {
            get
            {
                return "R_Missiles/missile fins";
            }
        }

        /// <summary>
        /// Through the base Drag property this gives 2 × BaseDrag, against 1 × for parts that keep
        /// the default.
        /// </summary>
        protected override float DragModifier
        {
            get
            {
                return 2f;
            }
        }

        /// <summary>
        /// Loads the localisation file that Name and Description read from.
        /// </summary>
        static MissileFins()
        {
            _locFile = Loc.GetFile("Missile_Fins");
        }


        /// <summary>
        /// Adds no parameters, so the bag stays as passed in.
        /// </summary>
        public MissileFins(MissileSize size, UIParameterBag bag) : base(size, bag)
        {
        }
    }
}
