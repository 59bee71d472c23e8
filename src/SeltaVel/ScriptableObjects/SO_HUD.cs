/*
 * Holds the HUD's drawing settings as a Unity asset: textures, GUIStyles, screen rectangles and
 * offsets. Every setting is a public field that Unity serializes, so values saved in the asset
 * replace the initializers shown here. OnLoaded copies the current console font size into the two
 * build-info styles. It then registers a handler on the UiSettingsRedefined event, so those two
 * styles follow later size changes while the other styles keep the sizes stored in the asset.
 */
namespace SeltaVel.ScriptableObjects
{
    using SeltaVel.Core.ResourceAccess;
    using SeltaVel.Core.Timing;
    using SeltaVel.Ui.Consoles.Styles;
    using UnityEngine;

    public class SO_HUD : ScriptableObject, IScriptableObject
    {
        public float InteractionDuringTutorial = 80f;
        public Texture2D AimPointMarker;
        public float AimPointMarkerSize = 30f;
        public Texture2D STYLE_MaterialIcon;
        /// <summary>
        /// Rect takes x, y, width and height, so these defaults are 100 by 100 at the origin. The
        /// R_power to R_energy group below starts at zero width and height and needs asset values
        /// to cover any area.
        /// </summary>
        public Rect R_vehicleHealth = new Rect(0f, 0f, 100f, 100f);
        public Rect R_material = new Rect(0f, 0f, 100f, 100f);
        public GUIStyle weapon;
        public GUIStyle toolbar;
        public GUIStyle STYLE_PinPoint = new GUIStyle();
        public Color toolbarHighlight;
        public GUIStyle toolbarNumbers;
        public GUIStyle info;
        public GUIStyle infoFillingBar;
        public GUIStyle buildInfo;
        public GUIStyle buildInfoActive;
        public GUIStyle interactionStyle;
        public GUIStyle rotationCommands;
        public GUIStyle STYLE_CritBackground = new GUIStyle();
        public GUIStyle STYLE_EnergyText;
        public int InfoStoreBuildModeDownBy = 200;
        public int InfoStoreBuildModeInBy = 50;
        public Rect R_power = new Rect(0f, 0f, 0f, 0f);
        public Rect R_fuel = new Rect(0f, 0f, 0f, 0f);
        public Rect R_ammo = new Rect(0f, 0f, 0f, 0f);
        public Rect R_level = new Rect(0f, 0f, 0f, 0f);
        public Rect R_resource = new Rect(0f, 0f, 0f, 0f);
        public Rect R_energy = new Rect(0f, 0f, 0f, 0f);
        public int buttonSize = 20;
        public int border = 5;
        public int weaponBorder = 5;
        public int weaponDownBy = 400;
        public int weaponSize = 20;
        /// <summary>
        /// The toolbar default sits at x 340, y 740 and is 55 by 55. R_selectedBlock defaults to x
        /// 540, y 730 and is 200 wide and 50 high. Saved asset values override both.
        /// </summary>
        public Rect R_toolbar = new Rect(340f, 740f, 55f, 55f);
        public int infoStartDownBy = 600;
        public int buildInfoInBy = 900;
        public int buildInfoDownBy = 220;
        public Rect R_selectedBlock = new Rect(540f, 730f, 200f, 50f);
        public Rect R_interaction = new Rect(440f, 0f, 440f, 400f);
        public Rect R_EnergyBar = new Rect(0f, 0f, 100f, 100f);
        public Rect R_EnergyText = new Rect(0f, 0f, 100f, 100f);
        public Rect R_HealthBar = new Rect(0f, 0f, 100f, 100f);
        public Rect R_HealthText = new Rect(0f, 0f, 100f, 100f);
        public Texture2D HealthIcon;
        public Texture2D HeartstoneIcon;
        public Texture2D VehicleHealthIcon;
        public Rect R_QHeldFor = new Rect(0f, 0f, 100f, 100f);
        public Rect R_Degraded = new Rect(0f, 0f, 100f, 100f);
        public GUIStyle STYLE_Degraded = new GUIStyle();
        public GUIStyle STYLE_Mine = new GUIStyle();
        public GUIStyle STYLE_Theirs = new GUIStyle();
        public Rect R_ProcurementMode = new Rect(0f, 0f, 100f, 100f);
        public GUIStyle STYLE_ProcurementGive = new GUIStyle();
        public Rect R_VolumeLimit = new Rect(0f, 0f, 100f, 100f);
        public GUIStyle STYLE_VolumeOn = new GUIStyle();
        public GUIStyle STYLE_VolumeOff = new GUIStyle();

        /// <summary>
        /// The current size is applied before the handler is registered, so the styles are already
        /// in step before any settings event arrives.
        /// </summary>
        public void OnLoaded()
        {
            this.ChangeFontSize(ConsoleStyles.Instance.FontSize);
            GameEvents.UiSettingsRedefined.RegWithEvent<UiSettings>(s => this.ChangeFontSize(s.FontSize));
        }

        private void ChangeFontSize(int fontSize)
        {
            // Only buildInfoActive and buildInfo are resized, and neither has an initializer, so
            // the asset must supply them before OnLoaded runs. Add a style here if it should
            // follow the font setting.
            this.buildInfoActive.fontSize = fontSize;
            this.buildInfo.fontSize = fontSize;
        }
    }
}
