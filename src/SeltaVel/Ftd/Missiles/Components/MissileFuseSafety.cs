/*
 * Utility part that answers whether a collider or block belongs to a construct other than the
 * missile's launching main construct. It claims only half of a small part's volume, so it reports
 * free volume. Both checks read the missile through null-conditional chains, so they can be called
 * before the missile is fully linked.
 */
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Components
{
    public class MissileFuseSafety : MissileComponent
    {
        public const enumMissileComponentType ComponentType = enumMissileComponentType.FuseSafety;

        public override enumMissileComponentCategory Category
        {
            get
            {
                return enumMissileComponentCategory.Utility;
            }
        }

        public static ILocFile _locFile;

        public override string Name => _locFile.Get("SpecialName", "Safety fuse");

        public override string Description => _locFile.Get("SpecialDescription", "Safety fuse. This will stop the missile exploding on the vehicle it was launched from, under any circumstances.");


        protected override string MeshPath
        {
            get
            {
                return "R_Missiles/missile proximity fuse";
            }
        }

        /// <summary>
        /// Fixed at half of size S's volume modifier whatever this part's own size is. On an S
        /// part, VolumeFractionFree is (V - 0.5V) / V = 0.5; larger sizes leave more free.
        /// </summary>
        protected override float VolumeUnitsFilled
        {
            get
            {
                return MissileSize.S.VolumeModifier*0.5f;
            }
        }

        /// <summary>
        /// Loads the localisation file before Name or Description are read.
        /// </summary>
        static MissileFuseSafety()
        {
            _locFile = Loc.GetFile("Missile_FuseSafety");
        }

        public MissileFuseSafety(MissileSize size, UIParameterBag bag):base(size, bag)
        {
        }

        /// <summary>
        /// True only when the main construct is known and says the transform is not part of it. If
        /// any link in the chain is null, null == false is false and the result is false.
        /// </summary>
        public bool CheckCollider(Transform transform)
        {
            return Missile?.MissileNode?.MainConstruct?.IsTransformPartOfUs(transform) == false;
        }
        /// <summary>
        /// Compares constructables directly. With no main construct known, any block whose
        /// constructable is non-null gives true.
        /// </summary>
        public bool CheckCollider(Block B)
        {
            return B.GetConstructable() != Missile?.MissileNode?.MainConstruct;
        }
    }
}
