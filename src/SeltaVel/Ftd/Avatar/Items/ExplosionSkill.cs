/*
 * Debug skill that sets off an explosion where the camera's view meets a construct, with damage
 * and radius editable in a pop-up window. ExplosionSkill holds the two values and does the cast.
 * Right click opens or closes ExplosionSkillGUI, whose sliders write straight into the skill's
 * fields, so the next left click uses them.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.GridCasts;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Items
{
    public class ExplosionSkill : CharacterItem
    {
        /// <summary>
        /// Its own caster, separate from the static one in CharacterItem, reconfigured at each left
        /// click.
        /// </summary>
        private GridCasting _ourCaster = new GridCasting();

        public ExplosionSkill()
        {
            // Starting values. The window's sliders span 1000 to 1000000 for damage and 1 to 100
            // for radius.
            damage = 10000;
            radius = 10;
        }

        static ExplosionSkill()
        {
            _locFile = Loc.GetFile("Avatar_Items_ExplosionSkill");
        }

        public override string PrimaryFunctionDescription
        {
            get { return _locFile.Get("String_PrimaryFunction", "Create explosion", true); }
        }

        public override string SecondaryFunctionDescription
        {
            get { return _locFile.Get("String_SecondaryFunction", "Open UI to edit explosion settings", true); }
        }

        public override void LeftClick()
        {
            Transform cameraTransform = CameraManager.GetSingleton().transform;

            _ourCaster.Setup(cameraTransform.position, cameraTransform.forward, 300f, 1, false);
            _ourCaster.ReturnLightBlocks = true;
            // Casts against every construct in StaticConstructablesManager.constructables and uses
            // only the first hit. Light blocks are included because of the flag set above.
            GridCastReturn gridCastReturn = _ourCaster.AllConstructs(StaticConstructablesManager.constructables, null);

            if (gridCastReturn.HitSomething)
            {
                GridCastHit hit = gridCastReturn.FirstHit;

                IAllConstructBlock constructableOrSubConstructable = hit.BlockHit.GetConstructableOrSubConstructable();

                // The explosion is centred not on the hit point but on an empty cell found from
                // the local hit point, the ray direction and the surface normal. That cell is then
                // converted to world space for the description.
                Vector3i blockInsteadOfLocalPosition = constructableOrSubConstructable.AllBasicsRestricted.ElementStorage.FindEmptyCellForExplosion(hit.InPointLocal, hit.RayLocalDirection, hit.LocalNormal);

                ExplosionDamageDescription damageExplosion = new ExplosionDamageDescription(gunner, damage, radius, constructableOrSubConstructable.SafeLocalToGlobal((Vector3)blockInsteadOfLocalPosition), true, true);

                // Only a main construct records itself and the cell on the description.
                // Sub-construct hits are not given them here.
                if (constructableOrSubConstructable.IsMain)
                {
                    damageExplosion.MainConstruct = constructableOrSubConstructable;
                    damageExplosion.MainConstructCell = blockInsteadOfLocalPosition;
                }

                ExplosionCreator.Explosion(constructableOrSubConstructable, damageExplosion);
            }

            // Called whether or not anything was hit.
            gridCastReturn.FinishedWithForNow();

        }

        ExplosionSkillGUI _myGui = null;

        /// <summary>
        /// The first press creates and shows the window. The next press deactivates it and clears
        /// the reference, so a later press builds a new one.
        /// </summary>
        public override void RightClick()
        {
            if (_myGui == null)
            {   
                _myGui = new ExplosionSkillGUI();
                _myGui.ActivateGui(this, GuiActivateType.Activate);
            }
            else
            {   

                _myGui.DeactivateGui(GuiDeactivateType.Deactivate);

                _myGui = null;
            }
        }

        public override bool AreYouTwoHanded()
        {
            return true;
        }

        public override void FinishedWithItem()
        {
            //Only used for when the item is powered down
        }

        public float damage;
        public int radius;

        public GUISkin currentSkin;

        public static ILocFile _locFile;
    }

    /// <summary>
    /// Window that edits the damage and radius of one ExplosionSkill. Each OnGui pass draws two
    /// sliders and a close button inside a fixed area.
    /// </summary>
    public class ExplosionSkillGUI : ThrowAwayObjectGui<ExplosionSkill>
    {
        static ExplosionSkillGUI()
        {
            _locFile = Loc.GetFile("Avatar_Items_ExplosionSkill_GUI");
        }

        public override void SetGuiSettings()
        {
            GuiSettings.RequiresPlayStop = true;
        }

        public override void OnGui()
        {
            GUILayout.BeginArea(new Rect(290, 500, 700, 200), _locFile.Get("Area_ExplosionSettings", "Explosion Settings", true), GUI.skin.window);

            // GUISliders layout settings are static and shared, so they are set at the start of
            // every pass before drawing.
            GUISliders.TotalWidthOfWindow = 700;
            GUISliders.TextWidth = 240;
            GUISliders.DecimalPlaces = 0;
            GUISliders.UpperMargin = 40;

            // Written directly into the skill, so the next left click explodes with this value.
            _focus.damage = GUISliders.DisplaySlider(0, _locFile.Get("Display_Damage", "Damage", true), _focus.damage, 1000, 1000000, NoLimitMode.Off, new ToolTip(_locFile.Get("Display_Damage_Tip", "Power of the explosion", true), 200f));
            
            GUISliders.DecimalPlaces = 0;

            // The slider's float is truncated to an int, so 12.9 becomes 12.
            _focus.radius = (int)GUISliders.DisplaySlider(1, _locFile.Get("Display_Radius", "Radius", true), _focus.radius, 1, 100, NoLimitMode.Off, new ToolTip(_locFile.Get("Display_Radius_Tip", "The radius of the explosion", true), 200f));


            if (GuiCommon.DisplayCloseButton(700))
            {
                // Plays a beep, then deactivates the window.
                SeltaVel.Core.UiSounds.GUISoundManager.GetSingleton().PlayBeep();
                DeactivateGui(GuiDeactivateType.Deactivate);
            }

            GUILayout.EndArea();
        }

        public static ILocFile _locFile;
    }
}
