/*
 * Holds the placement, physics, rendering and EMP settings for one item definition, with most
 * defaults set in the instance constructor. Copy builds a new instance and assigns every settable
 * property from this one. CanYouPlaceOnThis maps the target construct's type to one of the
 * placeable flags, and for a subconstructable can defer to its main construct. GetEmpInfo turns
 * EMP values that differ from the constructor defaults into tooltip rows, using strings from a
 * localisation file that the static constructor loads once for the type.
 */
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Modding;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Modding.Types
{
    public class ItemDefinitionExtraSettings
    {
        /// <summary>
        /// Properties not assigned here (ViewTheseOptions and the four InventoryLink flags) start
        /// as false.
        /// </summary>
        public ItemDefinitionExtraSettings()
        {
            this.WaterTight = true;
            this.BlockPathfinding = true;
            this.ViewMeshWhenPlacing = true;
            this.LocalRotationToForward = false;

            this.PlaceableOnFortress = true;
            this.PlaceableOnStructure = true;
            this.PlaceableOnVehicle = true;
            // UseDealerDefault means this item gives no answer of its own for subconstructables,
            // and CanYouPlaceOnThis asks the main construct instead.
            this.PlaceableOnSubConstructable = YesNo.UseDealerDefault;
            this.AutomaticallyGenerateCollider = true;
            this.StructuralComponent = false;

            // Susceptibility 0, resistivity 2 and damage factor 1 are the exact baselines
            // GetEmpInfo compares against, so changing a default here changes which tooltip rows
            // appear for every item.
            this.EmpSusceptibility = 0f;
            this.EmpResistivity = 2f;
            this.EmpDamageFactor = 1f;
            this.FractionHeatDamagePerMeterPenetration = 0.05f;
            this.ExplosionOnDeath = enumBlockExplosion.none;
            this.CreateListOfTheseBlocks = true;
            this.UseCustomName = false;
            this.UseALowLodRender = true;
            this.AllowsExhaust = false;
            this.AllowsVisibleBandTransmission = false;
            this.AllowsIrBandTransmission = false;
            this.AllowsRadarBandTransmission = false;
            this.AllowsSonarBandTransmission = false;
            this.RenderInImportantView = false;
        }

        /// <summary>
        /// Each property is assigned by hand, so a property added to the class must also be added
        /// here, or copies silently fall back to the constructor default.
        /// </summary>
        public ItemDefinitionExtraSettings Copy()
        {
            return new ItemDefinitionExtraSettings
            {
                CreateListOfTheseBlocks = this.CreateListOfTheseBlocks,
                UseCustomName = this.UseCustomName,
                ExplosionOnDeath = this.ExplosionOnDeath,
                ViewTheseOptions = this.ViewTheseOptions,
                UseALowLodRender = this.UseALowLodRender,
                WaterTight = this.WaterTight,
                BlockPathfinding = this.BlockPathfinding,
                ViewMeshWhenPlacing = this.ViewMeshWhenPlacing,
                LocalRotationToForward = this.LocalRotationToForward,
                InventoryLinkUp = this.InventoryLinkUp,
                InventoryLinkDown = this.InventoryLinkDown,
                InventoryLinkLeft = this.InventoryLinkLeft,
                InventoryLinkRight = this.InventoryLinkRight,
                PlaceableOnFortress = this.PlaceableOnFortress,
                PlaceableOnStructure = this.PlaceableOnStructure,
                PlaceableOnVehicle = this.PlaceableOnVehicle,
                PlaceableOnSubConstructable = this.PlaceableOnSubConstructable,
                AutomaticallyGenerateCollider = this.AutomaticallyGenerateCollider,
                StructuralComponent = this.StructuralComponent,
                EmpSusceptibility = this.EmpSusceptibility,
                EmpResistivity = this.EmpResistivity,
                EmpDamageFactor = this.EmpDamageFactor,
                FractionHeatDamagePerMeterPenetration = this.FractionHeatDamagePerMeterPenetration,
                AllowsExhaust = this.AllowsExhaust,
                AllowsVisibleBandTransmission = this.AllowsVisibleBandTransmission,
                AllowsIrBandTransmission = this.AllowsIrBandTransmission,
                AllowsRadarBandTransmission = this.AllowsRadarBandTransmission,
                AllowsSonarBandTransmission = this.AllowsSonarBandTransmission,
                RenderInImportantView = this.RenderInImportantView
            };
        }

        public bool CreateListOfTheseBlocks { get; set; }

        public bool UseCustomName { get; set; }

        public enumBlockExplosion ExplosionOnDeath { get; set; }

        public bool ViewTheseOptions { get; set; }

        public bool UseALowLodRender { get; set; }

        public bool WaterTight { get; set; }

        public bool BlockPathfinding { get; set; }

        public bool ViewMeshWhenPlacing { get; set; }

        public bool LocalRotationToForward { get; set; }

        public bool InventoryLinkUp { get; set; }

        public bool InventoryLinkDown { get; set; }

        public bool InventoryLinkLeft { get; set; }

        public bool InventoryLinkRight { get; set; }

        public bool PlaceableOnFortress { get; set; }

        public bool PlaceableOnStructure { get; set; }

        public bool PlaceableOnVehicle { get; set; }

        /// <summary>
        /// Three-way value rather than a bool so that a subconstructable can take its answer from
        /// the construct it belongs to.
        /// </summary>
        public YesNo PlaceableOnSubConstructable
        {
            get;
            set;
        }

        public bool AutomaticallyGenerateCollider { get; set; }

        public bool StructuralComponent { get; set; }

        public float EmpSusceptibility { get; set; }

        public float EmpResistivity { get; set; }

        public float EmpDamageFactor { get; set; }

        public float FractionHeatDamagePerMeterPenetration { get; set; }

        public bool AllowsExhaust { get; set; }

        public bool AllowsVisibleBandTransmission { get; set; }

        public bool AllowsIrBandTransmission { get; set; }

        public bool AllowsRadarBandTransmission { get; set; }

        public bool AllowsSonarBandTransmission { get; set; }

        public bool RenderInImportantView { get; set; }

        /// <summary>
        /// Chooses the flag matching C's construct type. For a subconstructable set to
        /// UseDealerDefault, it calls itself on C.iMain, so a subconstructable whose iMain is a
        /// vehicle returns PlaceableOnVehicle.
        /// </summary>
        public bool CanYouPlaceOnThis(IAllConstructBlock C)
        {
            var type = C.GetConstructableType();
            if (type == enumConstructableTypes.fortress)
            {
                return this.PlaceableOnFortress;
            }
            if (type == enumConstructableTypes.vehicle)
            {
                return this.PlaceableOnVehicle;
            }
            if (type == enumConstructableTypes.structure)
            {
                return this.PlaceableOnStructure;
            }
            // Any construct type other than the four named here allows placement.
            if (type != enumConstructableTypes.subconstructable)
            {
                return true;
            }
            if (this.PlaceableOnSubConstructable == YesNo.Yes)
            {
                return true;
            }
            if (this.PlaceableOnSubConstructable == YesNo.No)
            {
                return false;
            }
            // The recursion ends only when iMain resolves to a type that is not a
            // subconstructable, or to one whose own setting is Yes or No.
            if (this.PlaceableOnSubConstructable == YesNo.UseDealerDefault)
            {
                return this.CanYouPlaceOnThis(C.iMain);
            }
            // Reached only for a YesNo value other than the three tested above.
            return true;
        }

        /// <summary>
        /// Returns null when susceptibility and resistivity both hold their defaults, so callers
        /// must handle null. Otherwise each differing value adds one row: susceptibility 0.25 shows
        /// as 25%, and a damage factor of 0.5 then adds a 50% row.
        /// </summary>
        public BlockTechInfo GetEmpInfo()
        {
            if (this.EmpSusceptibility == 0f && this.EmpResistivity == 2f)
            {
                return null;
            }
            var blockTechInfo = new BlockTechInfo();
            if (this.EmpSusceptibility != 0f)
            {
                blockTechInfo.AddSpec(ItemDefinitionExtraSettings._locFile.Get("String_EmpSusceptibility", "EMP susceptibility"), string.Format("{0}%", Rounding.R0(this.EmpSusceptibility * 100f)));
            }
            // The damage factor row needs non-zero susceptibility. A changed damage factor alone,
            // with the other two at their defaults, still yields null from the check above.
            if (this.EmpSusceptibility != 0f && this.EmpDamageFactor != 1f)
            {
                blockTechInfo.AddSpec(ItemDefinitionExtraSettings._locFile.Get("String_EmpDamageFactor", "EMP damage taken"), string.Format("{0}%", Rounding.R0(100f * this.EmpDamageFactor)));
            }
            // Resistivity is shown unscaled as a per-metre figure, unlike the two percentage rows.
            if (this.EmpResistivity != 2f)
            {
                blockTechInfo.AddSpec(ItemDefinitionExtraSettings._locFile.Get("String_EmpResistivity", "EMP damage reduction"), string.Format("{0}/m", Rounding.R0(this.EmpResistivity)));
            }
            return blockTechInfo;
        }

        /// <summary>
        /// Shared by every instance of the class and assigned once by the static constructor,
        /// before the type is first used.
        /// </summary>
        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;
        static ItemDefinitionExtraSettings()
        {
            _locFile = Loc.GetFile("Modding_Types_ItemDefinition_ExtraSettings");
        }
    }
}
