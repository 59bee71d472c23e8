/*
 * A two-handed zoom item. Holding the primary button raises zoom and holding the secondary lowers
 * it, by stepPerSecond times a delta per call, clamped between minZoom and maxZoom. SetFOV applies
 * 1/zoom to both the field-of-view factor and the mouse-speed factor of the profile's
 * MViewAndControl module. The paused variants step by GameSpeedManager.StartingFixedDeltaTime
 * instead of Time.fixedDeltaTime. Update re-applies the zoom each frame and falls back to 1 while
 * the fleet-control or world map menu is open. Finishing with or destroying the item also sets 1.
 */
using UnityEngine;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.Effects.Cameras;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Localisation.Runtime.FileManagers;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;

namespace SeltaVel.Ftd.Avatar.Items
{
    public class Binoculars : CharacterItem
    {
        public static ILocFile _locFile;

        /// <summary>
        /// Kept within 1 to 12 by default; for example, with a 0.02 second delta each held call
        /// moves it by 0.06.
        /// </summary>
        public float zoom = 1f;
        public float minZoom = 1f;
        public float maxZoom = 12f;
        public float stepPerSecond = 3f;

        public override string PrimaryFunctionDescription
        {
            get
            {
                return Binoculars._locFile.Get("String_PrimaryFunction", "Zoom in", true);
            }
        }

        public override string SecondaryFunctionDescription
        {
            get
            {
                return Binoculars._locFile.Get("String_SecondaryFunction", "Zoom out", true);
            }
        }

        static Binoculars()
        {
            Binoculars._locFile = Loc.GetFile("Avatar_Items_Binoculars");
        }

        public override void LeftClickContinuous()
        {
            zoom = zoom + stepPerSecond * Time.fixedDeltaTime;
            this.zoom = Mathf.Clamp(this.zoom, this.minZoom, this.maxZoom);
            this.SetFOV(this.zoom);
        }

        public override void RightClickContinuous()
        {
            zoom = zoom - stepPerSecond * Time.fixedDeltaTime;
            this.zoom = Mathf.Clamp(this.zoom, this.minZoom, this.maxZoom);
            this.SetFOV(this.zoom);
        }

        public override void LeftClickContinuous_Paused()
        {
            // While paused, the step uses the starting fixed delta rather than
            // Time.fixedDeltaTime.
            zoom = zoom + this.stepPerSecond * GameSpeedManager.StartingFixedDeltaTime;
            this.zoom = Mathf.Clamp(this.zoom, this.minZoom, this.maxZoom);
            this.SetFOV(this.zoom);
        }

        public override void RightClickContinuous_Paused()
        {
            zoom = zoom - this.stepPerSecond * GameSpeedManager.StartingFixedDeltaTime;
            this.zoom = Mathf.Clamp(this.zoom, this.minZoom, this.maxZoom);
            this.SetFOV(this.zoom);
        }

        public override bool AreYouTwoHanded()
        {
            return true;
        }

        public override void FinishedWithItem()
        {
            // Sets the view back to 1 but keeps the zoom field, so the item starts at its old zoom
            // when used again.
            this.SetFOV(1f);
        }

        public void OnDestroy()
        {
            this.SetFOV(1f);
        }

        public void Update()
        {
            // The zoom field is left alone here, so the view returns to it once both menus close.
            if (FleetControlGUI.Instance.MenuActive || WorldMap.Instance.MenuActive)
            {
                this.SetFOV(1f);
                return;
            }
            if (zoom != 1f)
                this.SetFOV(this.zoom);
        }

        private void SetFOV(float zoom)
        {
            // Clamps again so that any argument is bounded; a zoom of 4 sets both factors to 0.25.
            zoom = Mathf.Clamp(zoom, this.minZoom, this.maxZoom);
            MViewAndControl module = ProfileManager.Instance.GetModule<MViewAndControl>();
            module.SetFovFactor(1f / zoom);
            module.SetMouseSpeedFactor(1f / zoom);
        }
    }
}
