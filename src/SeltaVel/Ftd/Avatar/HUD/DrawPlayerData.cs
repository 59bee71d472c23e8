/*
 * Builds and draws the player part of the HUD: a build-marker position line, health and energy
 * bars, and a team material bar. The constructor builds each bar once as a UiComposite with a
 * tooltip, a text or bar element and an icon taken from the SO_HUD asset. Draw and DrawResource
 * then pass fresh snapshots (Data, the cBuild singleton, TeamMatData) into those bars on each
 * call. Both draw methods write a header first and draw nothing in tutorial games. McComposite is
 * a MainConstruct composite that declines to draw when its subject is null or destroyed.
 */
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Avatar.ResourceStorage;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.HudSystem;
using SeltaVel.Ui.Tips;
using System.Text;
using UnityEngine;
using Help = SeltaVel.Core.Help.Rounding;

namespace SeltaVel.Ftd.Avatar.HUD
{
    public class DrawPlayerData
    {
        /// <summary>
        /// Loaded once by the static constructor; every label and tooltip below is read from it,
        /// each with a built-in default text.
        /// </summary>
        public static ILocFile _locFile;

        static DrawPlayerData()
        {
            DrawPlayerData._locFile = Loc.GetFile("Avatar_HUD_DrawPlayerData");
        }

        /// <summary>
        /// Text-only line showing the build marker's local x, y, z; Draw shows it only when its
        /// three conditions hold.
        /// </summary>
        private UiComposite<cBuild> _markerLpBar;

        private UiComposite<Data> _healthBar;

        private UiComposite<Data> _energyBar;

        private UiComposite<TeamMatData> _materialBar;

        /// <summary>
        /// One instance is reused across calls; DrawResource recalculates it for the current camera
        /// position before reading its material.
        /// </summary>
        private ResourceStoreGroup _resourceStorageHere;

        /// <summary>
        /// Snapshot built anew on each Draw call; the health and energy bars both read from the
        /// same instance.
        /// </summary>
        public struct Data
        {
            public bool HeartstoneRequired
            {
                get;
                set;
            }

            public float EnergyFraction
            {
                get;
                set;
            }

            public float HealthFraction
            {
                get;
                set;
            }

            public bool OnCharge
            {
                get;
                set;
            }

            public AvatarMortalityOptions DamageType
            {
                get;
                set;
            }
        }

        /// <summary>
        /// The icons from _s are added after every composite's primary element has been built.
        /// </summary>
        public DrawPlayerData(SO_HUD _s)
        {
            _markerLpBar = new UiComposite<cBuild>("pmarker", new ToolTip("The position of the build marker", 200f), new UiText<cBuild>(M.m( (cBuild I) => 
            {
                var g = I.GetBuildMarkerLocalPosition();
                return _locFile.Format("String_BuildMarker", "Build marker: {0}, {1}, {2}", new object[]
                {
                    g.x,
                    g.y,
                    g.z
                });
            }))
            {
                SpaceForImage = true
            });

            _healthBar = new UiComposite<Data>("phealh", new ToolTip(DrawPlayerData._locFile.Get("UI_Health_Tip", "The health of the player", true), 200f), new UiBar<Data>( M.gfsm( (Data I) => 
            { 
                // A plain percentage is shown outside designer or custom battle, or whenever the
                // damage type is neither NoDamage nor Immortal; only in those two modes, and only
                // with those two options, is a suffix added. Example: designer mode with Immortal
                // gives "{0}% (immortal)".
                if (!InstanceSpecification.i.Header.IsDesignerOrCustomBattle || (I.DamageType != AvatarMortalityOptions.NoDamage && I.DamageType != AvatarMortalityOptions.Immortal))
                {
                    return DrawPlayerData._locFile.Get("Return_Percentage", "{0}%", true);
                } 
                else if (I.DamageType == AvatarMortalityOptions.Immortal)
                {
                    return DrawPlayerData._locFile.Get("Return_PercentageImmortal", "{0}% (immortal)", true);
                }
                else
                {
                    return DrawPlayerData._locFile.Get("Return_PercentageNoDamage", "{0}% (no damage)", true);
                }
            }, (Data I) => Help.FloatToInt(I.HealthFraction * 100f)), M.m((Data I) => I.HealthFraction))
            {
                SpaceForImage = true
            });

            string name = "penergy";
            var tip = new ToolTip(DrawPlayerData._locFile.Get("UI_Energy_Tip", "The energy of the player. This is replenished by 'Heart Stone' blocks. In some game modes if this goes to zero you die.", true), 200f);
            // The branch order matters: zero energy is tested first, so an empty bar shows the
            // death warning even while charging, and charging takes precedence over the red
            // "dying" warning.
            var ui = new UiBar<Data>(M.gfsm( (Data I) => 
            { 
                if (I.EnergyFraction == 0f)
                {
                    return DrawPlayerData._locFile.Get("Return_HeartstoneRequired", "{0}%.\nDead if heartstone required.", true);
                }
                else if (I.OnCharge)
                {
                    return DrawPlayerData._locFile.Get("Return_%Charging", "{0}% charging!", true);
                }
                else if (I.HeartstoneRequired)
                {
                    return DrawPlayerData._locFile.Get("Return_NeedHeartstone", "<color=red><b>{0}% dying!\nNeed heartstone!</b></color>", true);
                }
                else
                {
                    return DrawPlayerData._locFile.Get("Return_%Charge", "{0}% charge at heartstone", true); 
                }
            } , (Data I) => Help.FloatToInt(I.EnergyFraction * 100f)), M.m((Data I) => I.EnergyFraction))
            {
                SpaceForImage = true,
                EnsureHeight = Height.Standard
            };

            _energyBar = new UiComposite<Data>(name, tip, ui);

            string materialName = "pmatz";
            var materialTip = new ToolTip(DrawPlayerData._locFile.Get("UI_Material_Tip", "The material available to the player. In some modes you'll see a message about giving materials. This refers to the dump of material from your team store into local vehicles around your player avatar. This mainly applies to designer mode where you can use this feature to refill vehicles with materials from your infinite team store.", true), 200f);
            // The fill function below always returns 1, so the bar is always drawn full and the
            // text carries the information.
            var materialUi = new UiBar<TeamMatData>(M.m((TeamMatData I) =>
            {
                // Material is the quantity found near the camera position, not the team total.
                StringBuilder    Dstr = new StringBuilder(_locFile.Format("num_nearby", "{0} nearby", new object[] { I.Material.ToLargeReadable() }));

                // Commodities holds the team store total passed in by DrawResource; infinity gets
                // its own line, and zero adds no line at all.
                if (double.IsInfinity(I.Commodities))
                {
                    Dstr.Append(_locFile.Get("String_Infinite", "\n  <i>infinite commodities</i>", true));
                }
                else if (I.Commodities != 0)
                {
                    Dstr.Append(_locFile.Format("num_commodities", "\n  <i>{0} commodities..</i>", new object[] { I.Commodities.ToLargeReadable() }));
                }

                // The key binding is looked up on every draw, even when neither prompt below is
                // shown.
                var key = ProfileManager.Instance.GetModule<FtdKeyMap>().GetKeyDef(KeyInputsFtd.TransferMaterialWithinRadius).ToString();

                // The give or stop prompt appears only for a positive total, infinity included;
                // modes other than Idle and Give add no prompt.
                if (I.Commodities > 0)
                {
                    if (I.ProcurementMode == PlayerResourceProcurementMode.Idle)
                    {
                        Dstr.Append(_locFile.Format("String_GiveMats", "\n<i>..{0} to give</i>", new object[] { key }));
                    }
                    else if ((I.ProcurementMode == PlayerResourceProcurementMode.Give))
                    {
                        Dstr.Append(_locFile.Format("String_StopGivingMats", "\n<i>..{0} to stop giving</i>", new object[] { key }));
                    }
                }

                return Dstr.ToString();

            }), M.m((TeamMatData I) => 1f))
            {
                SpaceForImage = true,
                EnsureHeight = Height.Standard
            };

            _materialBar = new UiComposite<TeamMatData>(materialName, materialTip, materialUi);

            _resourceStorageHere = new ResourceStoreGroup();

            _healthBar.AddElement(new UiTex<Data>(_s.HealthIcon, Positioning.Absolute));
            _energyBar.AddElement(new UiTex<Data>(_s.HeartstoneIcon, Positioning.Absolute));
            _materialBar.AddElement(new UiTex<TeamMatData>(_s.STYLE_MaterialIcon, Positioning.Absolute)
            {
                Tint = ResourceParameters.GetColor(enumResourceType.material)
            });
        }

        /// <summary>
        /// health is an absolute value that is divided by Health.sHealth.MaxHealth here. For
        /// example, 50 with a MaxHealth of 200 gives 0.25, which the bar shows as "25%".
        /// </summary>
        public void Draw(float energyFraction, bool onCharge, float health)
        {
            var gameType = GAME_STATE.GetGameType();
            if (gameType != enumGameType.tutorial)
            {
                AvatarMortalityOptions optDamage = ProfileManager.Instance.GetModule<MGameplay_Ftd>().AvatarMortalityOption;

                // HeartstoneRequired is true only when the instance's requirement is Standard.
                var data = new Data
                {
                    EnergyFraction = energyFraction,
                    OnCharge = onCharge,
                    HealthFraction = health / Health.sHealth.MaxHealth,
                    DamageType = optDamage,
                    HeartstoneRequired = InstanceSpecification.i.Header.CommonSettings.HeartStoneRequirement == HeartStoneRequirement.Standard
                };

                ConsoleStyles.Instance.Styles.Hud.InfoHeader.Layout(_locFile.Get("Header_Player", "Player", true));

                cBuild singleton = cBuild.GetSingleton();

                // The marker line needs the profile option, an existing build singleton and an
                // active build mode. The null test comes before buildMode is read.
                if ((ProfileManager.Instance.GetModule<MBuild_Ftd>().DisplayMarkerPosition && singleton != null) && singleton.buildMode != enumBuildMode.inactive)
                {
                    this._markerLpBar.Draw(singleton);
                }

                // The health bar is hidden at full health (a fraction of 1 or more); the energy
                // bar is always drawn.
                if (data.HealthFraction < 1f)
                {
                    this._healthBar.Draw(data);
                }

                this._energyBar.Draw(data);
            }
        }

        /// <summary>
        /// Draws the team material line using the nearby storage for team and the given procurement
        /// mode.
        /// </summary>
        public void DrawResource(ObjectId team, PlayerResourceProcurementMode mode)
        {
            var gameType = GAME_STATE.GetGameType();
            if (gameType != enumGameType.tutorial)
            {
                // The nearby storage is measured around the camera's TransformToMove position.
                _resourceStorageHere.CalculateForGameWorldPosition(team, CameraManager.GetSingleton().TransformToMove.position, true);

                // The whole team store quantity becomes TeamMatData's commodities argument.
                var total = ResourceManager.GetResourceStore(team).Material.Quantity;
                ConsoleStyles.Instance.Styles.Hud.InfoHeader.Layout(_locFile.Get("Header_Team", "Team", true));

                this._materialBar.Draw(new TeamMatData(_resourceStorageHere.iMaterial.Quantity, total, mode));
            }
        }
    }

    /// <summary>
    /// Carries the nearby material, the team total and the current procurement mode to the material
    /// bar's text function.
    /// </summary>
    public class TeamMatData
    {
        public double Material
        {
            get;
            set;
        } 

        /// <summary>
        /// Read-only after construction, unlike Material.
        /// </summary>
        public double Commodities
        {
            get;
        }

        public PlayerResourceProcurementMode ProcurementMode;

        public TeamMatData(double material, double commodities, PlayerResourceProcurementMode mode)
        {
            Material = material;
            Commodities = commodities;
            ProcurementMode = mode;
        }
    }

    public class McComposite : UiComposite<MainConstruct>
    {
        public McComposite(string toolTipIdToUse, IToolTip theTip, IUiSinglePrimary<MainConstruct> primaryElement)
            : base(toolTipIdToUse, theTip, primaryElement)
        {
        }

        /// <summary>
        /// Prevents drawing a construct that is gone or was never set.
        /// </summary>
        public override bool OkayToDraw()
        {
            return Subject != null && !Subject.Destroyed;
        }
    }
}
