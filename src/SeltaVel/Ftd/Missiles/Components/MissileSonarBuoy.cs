/*
 * Defines a sonar-signal decoy for utility slots that can only be placed on medium missiles and
 * signals at half the base decoy strength. When applied to a missile, it claims the first
 * available sonar buoy holder on the launching construct and releases it on destruction. If no
 * holder is free, it logs a unique-message error and continues without one.
 */
using System.Linq;
using SeltaVel.Core.Unity.Rendering;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Planets.Factions;

namespace SeltaVel.Ftd.Missiles.Components
{
    public class MissileSonarBuoy : MissileDecoy
    {
        public static ILocFile _locFile = Loc.GetFile("Missile_SonarBuoy");

        public const enumMissileComponentType ComponentType = enumMissileComponentType.SonarBuoy;

        public override enumMissileComponentCategory Category => enumMissileComponentCategory.Utility;

        public override string Name => _locFile.Get("SpecialName", "Sonar buoy");

        public override string Description => _locFile.Get("SpecialDescription", "The sonar buoy is a piece of detection equipment that will detect underwater vehicles if the missile is floating in the water (or underwater). It will report the detections back to the vehicle that fired it.");

        protected override string MeshPath => "R_Missiles/missile sonar buoy";

        /// <summary>
        /// Drag of 5, far above the 0.2 to 0.4 used by the nose parts.
        /// </summary>
        protected override float DragModifier => 5;

        public override enumSignalType SignalType => enumSignalType.Sonar;

        protected override float BaseSignalStrength => MissileConstants.BaseDecoySignalStrength / 2;

        protected override bool UnderWater => true;

        public MissileSonarBuoy(MissileSize size, UIParameterBag bag) : base(size, bag)
        {
        }

        /// <summary>
        /// Only size M passes; the slot position is ignored.
        /// </summary>
        public override bool CanBePlaced(MissileBlueprint blueprint, int position)
        {
            return blueprint.Size == MissileSize.M;
        }

        private BuoyHolder _buoyHolder;

        protected override void AffectMissileFlowDown()
        {
            base.AffectMissileFlowDown();
            // FirstOrDefault gives null when no holder is available, which the branch below
            // handles.
            _buoyHolder = Missile.LaunchPad.MainConstruct.iBlockTypeStorage.SonarBuoyHolders.Blocks.FirstOrDefault(t => t.IsAvailable);
            if (_buoyHolder != null)
            {
                _buoyHolder.UsedBy(Missile, this);
            }
            else
            {
                AdvLogger.LogError("Why is the buoy holder not available?", LogOptions.UniqueMessages);
            }
        }

        public override void Destroy()
        {
            base.Destroy();
            // The holder may have been deleted since launch, so it is only released while it still
            // exists.
            if (_buoyHolder != null && _buoyHolder.IsNotDeleted)
            {
                _buoyHolder.NoLongerUsedBy(Missile);
            }
        }
    }
}
