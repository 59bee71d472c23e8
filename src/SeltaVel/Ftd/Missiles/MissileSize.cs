/*
 * Defines four preset missile sizes, S, M, L and H, as sets of scaling numbers that other code
 * reads. Every setter is private, so only these presets get values. Across them, AreaModifier and
 * VolumeModifier are Scale squared and cubed, Diameter is half of Scale, and EfficiencyModifier
 * and HealthModifier rise tenfold at each step.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Missiles
{
    public class MissileSize
    {
        /// <summary>
        /// How much bigger lengthwise than standard
        /// </summary>
        public float Scale { get; private set; }

        /// <summary>
        /// Scale squared
        /// </summary>
        public float AreaModifier { get; private set; }

        /// <summary>
        /// Scale cubed
        /// </summary>
        public float VolumeModifier { get; private set; }

        public float EfficiencyModifier { get; private set; }

        public float HealthModifier { get; private set; }

        public float Diameter { get; private set; }

        /// <summary>
        /// How many components can sit on one gantry
        /// </summary>
        public int ComponentsPerGantry { get; private set; }

        /// <summary>
        /// EjectorSpeedBonus falls as size grows (75, 50, 25, 15), while IntercDamageDone (700 to
        /// 100000) and IntercDamageTaken (0.5 to 2) rise. SignalProcReduction is 0.4 in every
        /// preset.
        /// </summary>
        public float EjectorSpeedBonus { get; private set; }

        public float IntercDamageDone { get; private set; }

        public float IntercDamageTaken { get; private set; }

        public float SignalProcReduction { get; private set; }

        /// <summary>
        /// Defaults to 1, and only H sets it, to 2. Because L and H both have one component per
        /// gantry, an H component is twice as long as an L one.
        /// </summary>
        protected float GantryLength { get; private set; } = 1f;

        public float ComponentLength
        {
            // The gantry length is split among its components: S gives 1/4 = 0.25, M gives 0.5, L
            // gives 1 and H gives 2/1 = 2.
            get { return GantryLength / ComponentsPerGantry;}
        }

        /// <summary>
        /// Cylinder volume with radius Diameter/4. For M this is π × 0.125² × 0.5 ≈ 0.0245; S gives
        /// about 0.00307, L about 0.196 and H about 1.571. Each step up is eight times the one
        /// before, matching the VolumeModifier ratios.
        /// </summary>
        public float ComponentVolume => Mathf.PI * Mathf.Pow(Diameter / 4f, 2) * ComponentLength;

        public float CableWidth { get; private set; }

        /// <summary>
        /// These are shared read-only references, and because every setter is private their values
        /// cannot change after this initializer.
        /// </summary>
        public static readonly MissileSize

            S = new MissileSize
            {
                Scale = 0.5f,
                AreaModifier = 0.25f,
                VolumeModifier = 0.125f,
                EfficiencyModifier = 0.1f,
                HealthModifier = 0.1f,
                ComponentsPerGantry = 4,
                Diameter = 0.25f,
                EjectorSpeedBonus = 75f,
                IntercDamageTaken = 0.5f,
                IntercDamageDone = 700f,
                SignalProcReduction = 0.4f,
                CableWidth = 0.35f,
            },

            M = new MissileSize
            {
                Scale = 1f,
                AreaModifier = 1f,
                VolumeModifier = 1f,
                EfficiencyModifier = 1f,
                HealthModifier = 1f,
                ComponentsPerGantry = 2,
                Diameter = 0.5f,
                EjectorSpeedBonus = 50f,
                IntercDamageTaken = 1f,
                IntercDamageDone = 5000f,
                SignalProcReduction = 0.4f,
                CableWidth = 0.6f,
            },

            L = new MissileSize
            {
                Scale = 2f,
                AreaModifier = 4f,
                VolumeModifier = 8f,
                EfficiencyModifier = 10f,
                HealthModifier = 10f,
                ComponentsPerGantry = 1,
                Diameter = 1f,
                EjectorSpeedBonus = 25f,
                IntercDamageTaken = 1.5f,
                IntercDamageDone = 25000f,
                SignalProcReduction = 0.4f,
                CableWidth = 1f,
            },

            H = new MissileSize
            {
                Scale = 4f,
                AreaModifier = 16f,
                VolumeModifier = 64f,
                EfficiencyModifier = 100f,
                HealthModifier = 100f,
                ComponentsPerGantry = 1,
                Diameter = 2f,
                EjectorSpeedBonus = 15f,
                IntercDamageTaken = 2f,
                IntercDamageDone = 100000f,
                SignalProcReduction = 0.4f,
                GantryLength = 2f,
                CableWidth = 1.5f,
            };
    }
}
