/*
 * Defines a nose component with no behaviour of its own, only a name, description, mesh and stat
 * values. Its health modifier comes from the solid load's value and its drag modifier is a low
 * 0.2. Everything else comes from the base missile component.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime;
using SeltaVel.Localisation.Runtime.FileManagers;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Missiles.Components
{
    public class MissileThumperHead : MissileComponent
    {
        public static ILocFile _locFile = Loc.GetFile("Missile_ThumperHead");

        public const enumMissileComponentType ComponentType = enumMissileComponentType.ThumperHead;

        public override enumMissileComponentCategory Category => enumMissileComponentCategory.Nose;

        public override string Name => _locFile.Get("SpecialName", "Thumper head");

        public override string Description => _locFile.Get("SpecialDescription", "Durable, aerodynamic head that increases impact damage of the missile");

        protected override string MeshPath => "R_Missiles/missile thumper head";

        /// <summary>
        /// Durability is tied to the solid load's health modifier, so changing that value changes
        /// this head too.
        /// </summary>
        public override float HealthModifier => MissileLoad.Solid.HealthModifier;

        protected override float DragModifier => 0.2f;

        public MissileThumperHead(MissileSize size, UIParameterBag bag) : base(size, bag)
        {
        }
    }
}
