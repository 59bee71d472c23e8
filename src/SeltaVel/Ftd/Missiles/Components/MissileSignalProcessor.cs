/*
 * Utility part that carries a decoy-strength multiplier taken from its size when it is
 * constructed. It has no parameters and no per-tick behaviour; the value is only exposed for other
 * code to read.
 */
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Missiles.Components
{
    public class MissileSignalProcessor:MissileComponent
    {
        public const enumMissileComponentType ComponentType = enumMissileComponentType.SignalProcessor;

        public override enumMissileComponentCategory Category
        {
            get
            {
                return enumMissileComponentCategory.Utility;
            }
        }

        public static ILocFile _locFile;

        public override string Name => _locFile.Get("SpecialName", "Signal processor");

        public override string Description => _locFile.Get("SpecialDescription",
            "Helps the guidance component in filtering out decoy missiles, further reducing their signal strength. Doesn't work with single pixel IR seeker.");

        protected override string MeshPath => "R_Missiles/missile lua receiver";

        /// <summary>
        /// Read-only after construction; it is copied from size.SignalProcReduction.
        /// </summary>
        public float DecoyStrengthMultiplier { get; }

        /// <summary>
        /// Loads the localisation file before Name or Description are read.
        /// </summary>
        static MissileSignalProcessor()
        {
            _locFile = Loc.GetFile("Missile_SignalProcessor");
        }


        public MissileSignalProcessor(MissileSize size, UIParameterBag parameterbag):base(size, parameterbag)
        {
            DecoyStrengthMultiplier = size.SignalProcReduction;
        }
    }
}
