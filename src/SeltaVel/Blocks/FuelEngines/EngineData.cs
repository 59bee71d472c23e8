/*
 * Holds five tunable engine values as clamped sliders, numbered 0 to 4, each starting at a default
 * inside its slider range; only the last two carry localised labels. Building an instance also
 * loads the shared localisation file.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Blocks.FuelEngines
{
    public class EngineData : PrototypeSystem
    {
        [Slider(0u, "", "", 0f, 1f, 0.01f)]
        public VarFloatClamp ResponseToDemand
        {
            get;
            set;
        } = new VarFloatClamp(1f, 0f, 1f);

        [Slider(1u, "", "", 0f, 10f, 0.01f)]
        public VarFloatClamp RampUpTimeDesired
        {
            get;
            set;
        } = new VarFloatClamp(1f, 0f, 10f);


        [Slider(2u, "", "", 0f, 10f, 0.01f)]
        public VarFloatClamp RelativeRpmDecayFactor
        {
            get;
            set;
        } = new VarFloatClamp(1f, 0f, 10f);

        /// <summary>
        /// Default 0.1: up to a tenth of the allowed RPM may go to charging batteries, as its label
        /// states.
        /// </summary>
        [LocalSliderScraped(3u, "###FuelEngines_EngineData.Attribute_BatteryChargeDrive", "Battery charge fraction", "Maximum fraction of the allowed RPM to be used for charging batteries", 0f, 1f, 0.01f)]
        public VarFloatClamp BatteryChargeDrive
        {
            get;
            set;
        } = new VarFloatClamp(0.1f, 0f, 1f);

        /// <summary>
        /// Lower bound is 0.01 rather than 0 in both the slider and the clamp, so the RPM limit can
        /// never reach zero.
        /// </summary>
        [LocalSliderScraped(4u, "###FuelEngines_EngineData.Attribute_MaximumRelativeRpm", "Maximum RPM", "Engine will be limited to this fraction of the maximum RPM possible", 0.01f, 1f, 0.01f)]
        public VarFloatClamp MaximumRelativeRpm
        {
            get;
            set;
        } = new VarFloatClamp(1f, 0.01f, 1f);

        /// <summary>
        /// Static, so every constructor call reassigns the same field shared by all instances.
        /// </summary>
        public static ILocFile _locFile;

        public EngineData(uint uniqueId) : base(uniqueId)
        {
            _locFile = Loc.GetFile("FuelEngines_EngineData");
        }

        public override void SomethingChanged(ChangeResponseType type)
        {
            base.SomethingChanged(type);
        }
    }
}
