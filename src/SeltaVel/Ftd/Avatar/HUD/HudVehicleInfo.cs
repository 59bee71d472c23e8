/*
 * Builds six HUD bars once per instance and draws them for a given vehicle each time
 * DrawVehicleInfo is called. Each bar pairs a tooltip, a label function and a fill-fraction
 * function. These are evaluated at draw time against either the MainConstruct or one of its
 * storage systems, so the fields hold only delegates and no per-vehicle state. The constructor
 * attaches the icon textures to bars whose SpaceForImage flag leaves room for them. Health, ammo
 * and fuel bars appear only under conditions checked in DrawVehicleInfo, while the material, power
 * and energy bars are drawn on every call.
 */
using SeltaVel.Core.Help;
using SeltaVel.Ftd.Constructs.Modules.Main.Storage;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.HudSystem;
using SeltaVel.Ui.Tips;
using UnityEngine;
namespace SeltaVel.Ftd.Avatar.HUD
{
    public class HudVehicleInfo
    {
        /// <summary>
        /// The label shows the alive block count over the total block count, both including
        /// sub-constructs, and the fill is the alive fraction. For example, 750 alive of 1000 reads
        /// 750[1000] with the bar three quarters full.
        /// </summary>
        private McComposite _healthBar = new McComposite("vhealh", new ToolTip(HudVehicleInfo._locFile.Get("UI_Health_Tip", "The health of the vehicle", true), 200f), new UiBar<MainConstruct>(M.m<MainConstruct, string>((MainConstruct I) => HudVehicleInfo._locFile.Format("UI_Health_Bar", "{0}[{1}]", new object[]
        {
            ((float)I.AllBasicsRestricted.GetNumberAliveBlocksIncludingSubConstructables()).R0().ToLargeReadable(),
            I.AllBasicsRestricted.GetNumberBlocksIncludingSubConstructables().ToLargeReadable()
        })), M.m<MainConstruct, float>((MainConstruct I) => I.AllBasicsRestricted.GetFractionAliveBlocksIncludingSubConstructables()))
        {
            SpaceForImage = true
        });

        private UiComposite<IStorageSystem> _ammoBar = new UiComposite<IStorageSystem>("vammo", new ToolTip(HudVehicleInfo._locFile.Get("UI_Ammo_Tip", "The materials you can access as ammunition from ammo barrels. Recharges every 60 seconds.", true), 200f), new UiBar<IStorageSystem>(M.m<IStorageSystem, string>(delegate(IStorageSystem I)
        {
            // The checks run from most to least severe: no capacity, then a nearly empty level,
            // then a low accessible fraction. The 0.1 thresholds treat tiny float leftovers as
            // zero. With capacity 500, level 300 and a CapacityFraction of 0.05, the third message
            // is shown.
            if (I.TheMaterialCapacity() <= 0.1f)
            {
                return HudVehicleInfo._locFile.Get("UI_Ammo_NoStorage", "<color=red>No material storage.</color>", true);
            }
            if (I.TheMaterialLevel() <= 0.1f)
            {
                return HudVehicleInfo._locFile.Get("UI_Ammo_RunOut", "<color=red>No materials!</color>", true);
            }
            if (I.Cap.CapacityFraction < 0.1f)
            {
                return HudVehicleInfo._locFile.Get("UI_Ammo_Empty", "<color=red>Add more ammo barrels!</color>", true);
            }
            // The normal label shows accessible capacity. The fill uses CapacityFraction in every
            // case, so a red warning label can appear over a partly filled bar.
            return HudVehicleInfo._locFile.Format("UI_Ammo_Bar_Desc", "{0} ammo access", new object[]
            {
                I.Cap.Capacity.ToLargeReadable()
            });
        }), M.m<IStorageSystem, float>((IStorageSystem I) => I.Cap.CapacityFraction))
        {
            SpaceForImage = true
        });

        /// <summary>
        /// Uses the same checks, order and thresholds as the ammo bar, applied to the fuel storage
        /// system that DrawVehicleInfo passes in.
        /// </summary>
        private UiComposite<IStorageSystem> _fuelBar = new UiComposite<IStorageSystem>("vammo", new ToolTip(HudVehicleInfo._locFile.Get("UI_Fuel_Tip", "The materials you can access as fuel from fuel tanks. Recharges every 60 seconds.", true), 200f), new UiBar<IStorageSystem>(M.m<IStorageSystem, string>(delegate(IStorageSystem I)
        {
            if (I.TheMaterialCapacity() <= 0.1f)
            {
                return HudVehicleInfo._locFile.Get("UI_Fuel_NoStorage", "<color=red>No material storage.</color>", true);
            }
            if (I.TheMaterialLevel() <= 0.1f)
            {
                return HudVehicleInfo._locFile.Get("UI_Fuel_RunOut", "<color=red>No materials!</color>", true);
            }
            if (I.Cap.CapacityFraction < 0.1f)
            {
                return HudVehicleInfo._locFile.Get("UI_Fuel_Empty", "<color=red>Add more fuel tanks!</color>", true);
            }
            return HudVehicleInfo._locFile.Format("UI_Fuel_Bar_Desc", "{0} fuel access", new object[]
            {
                I.Cap.Capacity.ToLargeReadable()
            });
        }), M.m<IStorageSystem, float>((IStorageSystem I) => I.Cap.CapacityFraction))
        {
            SpaceForImage = true
        });

        /// <summary>
        /// A zero maximum is tested exactly and replaced by a text message, while the fill still
        /// comes from GetFraction. The text here is built with string.Format over the fetched
        /// pattern rather than through the loc file's Format.
        /// </summary>
        private McComposite _energyBar = new McComposite("venergy", new ToolTip(HudVehicleInfo._locFile.Get("UI_Energy_Tip", "The energy of the vehicle", true), 200f), new UiBar<MainConstruct>(M.m<MainConstruct, string>((MainConstruct I) => (I.GetForce().Energy.Maximum == 0f) ? HudVehicleInfo._locFile.Get("UI_Energy_Bar", "No energy storage", true) : string.Format(HudVehicleInfo._locFile.Get("UI_Energy_Bar_Desc", "{0}[{1}]", true), I.GetForce().Energy.fQuantity.R0().ToLargeReadable(), I.GetForce().Energy.Maximum.R0().ToLargeReadable())), M.m<MainConstruct, float>((MainConstruct I) => I.GetForce().Energy.GetFraction(0f)))
        {
            SpaceForImage = true
        });

        private McComposite _powerBar = new McComposite("vPower", new ToolTip(HudVehicleInfo._locFile.Get("UI_Power_Tip", "The power of the vehicle", true), 200f), new UiBar<MainConstruct>(M.m<MainConstruct, string>(delegate(MainConstruct I)
        {
            // Shows current power over maximum power, both restricted by creation and fuel, with
            // the fill taken from GetPowerFraction.
            return HudVehicleInfo._locFile.Format("UI_Power_Bar2", "{0}[{1}]", new object[]
            {
                I.PowerUsageCreationAndFuelRestricted.Power.R0().ToLargeReadable(),
                I.PowerUsageCreationAndFuelRestricted.MaxPower.R0().ToLargeReadable()
            });
        }), M.m<MainConstruct, float>((MainConstruct I) => I.PowerUsageCreationAndFuelRestricted.GetPowerFraction()))
        {
            SpaceForImage = true
        });

        private McComposite _materialBar = new McComposite("vmaterial", new ToolTip(HudVehicleInfo._locFile.Get("UI_Material_Tip", "The material storage of the vehicle", true), 200f), new UiBar<MainConstruct>(M.m<MainConstruct, string>(delegate(MainConstruct I)
        {
            // Missing storage is checked before an empty store, so a vehicle with no containers is
            // not reported as out of materials. The empty test reads Quantity while the label
            // prints fQuantity.
            if (I.GetForce().Material.Maximum < 0.1f)
            {
                return HudVehicleInfo._locFile.Get("UI_Material_NoStorage", "<color=red>No material storage.</color>", true);
            }
            if (I.GetForce().Material.Quantity < 0.1f)
            {
                return HudVehicleInfo._locFile.Get("UI_Material_NoAmount", "<color=red>No materials!</color>", true);
            }
            return HudVehicleInfo._locFile.Format("UI_Material_Bar", "{0}[{1}]", new object[]
            {
                I.GetForce().Material.fQuantity.R0().ToLargeReadable(),
                I.GetForce().Material.Maximum.ToLargeReadable()
            });
        }), M.m<MainConstruct, float>((MainConstruct I) => I.GetForce().Material.GetFraction(0f)))
        {
            SpaceForImage = true
        });

        /// <summary>
        /// Because this is static, it is initialised before any instance field initialiser above
        /// runs, even though it is declared after them. Every bar text is fetched through it, with
        /// an English fallback.
        /// </summary>
        public static ILocFile _locFile = Localisation.Loc.GetFile("Avatar_HUD_VehicleInfo");

        /// <summary>
        /// Attaches one immovable icon to each bar. For textures loaded by name, the as cast gives
        /// null if the resource is missing or is not a Texture2D.
        /// </summary>
        public HudVehicleInfo(SO_HUD _s)
        {
            this._healthBar.AddElement(new UiTex<MainConstruct>(_s.VehicleHealthIcon, Positioning.Immovable));
            this._ammoBar.AddElement(new UiTex<IStorageSystem>(Resources.Load("consumables-ammo2") as Texture2D, Positioning.Immovable)
            {
                Tint = Color.grey
            });
            this._materialBar.AddElement(new UiTex<MainConstruct>(_s.STYLE_MaterialIcon, Positioning.Immovable)
            {
                Tint = ResourceParameters.GetColor(enumResourceType.material)
            });
            this._fuelBar.AddElement(new UiTex<IStorageSystem>(Resources.Load("consumables-fuel2") as Texture2D, Positioning.Immovable)
            {
                Tint = Color.red
            });
            this._energyBar.AddElement(new UiTex<MainConstruct>(Resources.Load("consumables-power2") as Texture2D, Positioning.Immovable)
            {
                Tint = ResourceParameters.GetColor(enumResourceType.energy)
            });
            this._powerBar.AddElement(new UiTex<MainConstruct>(Resources.Load("consumables-power3") as Texture2D, Positioning.Immovable));
        }

        public void DrawVehicleInfo(MainConstruct C)
        {
            // The profile module is read on every call, so a change to the ammo or fuel display
            // flags takes effect on the next draw.
            MVehicleInfo module = ProfileManager.Instance.GetModule<MVehicleInfo>();
            // The health bar stays hidden on an undamaged vehicle and appears once any block,
            // including blocks on sub-constructs, is dead.
            if (C.AllBasicsRestricted.GetNumberDeadBlocksIncludingSubConstructables() > 0)
            {
                this._healthBar.Draw(C);
            }
            this._materialBar.Draw(C);
            if (module.Ammo)
            {
                // The ammo and fuel bars are bound to storage systems, so they receive the
                // construct's storage objects instead of the construct itself.
                this._ammoBar.Draw(C.Storage.Ammo);
            }
            if (module.Fuel)
            {
                this._fuelBar.Draw(C.Storage.Fuel);
            }
            this._powerBar.Draw(C);
            this._energyBar.Draw(C);
        }
    }
}
