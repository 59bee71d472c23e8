/*
 * Base for avatar overlays that draw and update only when no other GUI is showing or the fleet
 * control menu is active. The sealed OnGui draws subclasses through OnGuiNoResize between
 * UiMatrix.Unscale and RevertChange, and always returns false; LateUpdate calls LateUpdateFunction
 * under the same condition. GetConstructOfInterest picks an in-play force under the mouse, or
 * under the crosshair when no mouse is present, and returns its construct or null.
 */
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Ui.Displayer;
using UnityEngine;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Core;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Avatar.Items
{
    /// <summary>
    ///     This is a gui created solely for the task of holding pre-programmed graphical guis for the Avatars.
    /// </summary>
    public abstract class ViewOverlayGui : UiElementWithFirstUseInitialisation
    {
        protected sealed override bool OnGui()
        {
            if (!GuiDisplayer.GetSingleton().IsAnyGUIShowing() || FleetControlGUI.Instance.MenuActive)
            {
                UiMatrix.Unscale();
                OnGuiNoResize();
                UiMatrix.RevertChange();
            }
            return false;
        }

        public void LateUpdate()
        {
            if (!GuiDisplayer.GetSingleton().IsAnyGUIShowing() || FleetControlGUI.Instance.MenuActive)
                LateUpdateFunction();
        }

        protected abstract void LateUpdateFunction();
        protected abstract void OnGuiNoResize();

        protected MainConstruct GetConstructOfInterest()
        {
            Force useThisForce = null;
            // Search distance of 10000, passed by reference to the selection call.
            float distance = 10000f;

            if (UnityEngine.Input.mousePresent)
            {
                useThisForce = ForceManager.Instance.SelectForceUsingMouse((Force t) => t.IsInPlay, ref distance);
            }
            else
            {
                useThisForce = ForceManager.Instance.SelectForceUsingCrossHair((Force f) => f.IsInPlay, ref distance);
            }

            //Get the construct it's using
            if (useThisForce != null)
            {
                return useThisForce.C;
            }
            else
            {
                return null;
            }

        }
    }
}
