/*
 * Base class for menus managed by the GuiDisplayer singleton. Activation, deactivation and
 * toggling all go through the displayer, and the activation moment is recorded first. The
 * displayer's stack callbacks are filtered through a flag, so the virtual hooks fire once per
 * transition. Deactivation by the displayer destroys the menu's GameObject unless a subclass
 * overrides that. Most other members are overridable defaults.
 */
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Elements;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.BootMenu
{
    // --------------------------------------------------------------------------
    //  Displayer hook-in
    // --------------------------------------------------------------------------

    public abstract class MonoUiBase : MonoBehaviour, IGui_Game, IGui_GuiSystem
    {
        /// <summary>
        /// Static, so every subclass shares one localisation file.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Menu_BootMenu_MonoUIBase");

        protected MonoUiBase()
        {
            GuiSettings = new GuiSettings();
            // Runs the subclass override before the subclass's constructor body has run, so the
            // override must not rely on anything that body sets.
            SetGuiSettings();
        }

        /// <summary>
        /// Records whether the menu is currently pushed into the stack. It lets the stack callbacks
        /// ignore repeated notifications.
        /// </summary>
        bool taggedAsInStack = false;

        public bool MenuActive
        {
            get { return GuiDisplayer.GetSingleton().IsShowing(this); }
        }

        public bool MenuActiveOrInStack
        {
            get { return GuiDisplayer.GetSingleton().IsShowingOrInStack(this); }
        }

        public GuiSettings GuiSettings { get; protected set; }

        public abstract void SetGuiSettings();

        public virtual void OnActivateGui()
        {
        }

        public virtual void OnDeactivateGui()
        {
            // The default deactivation destroys the whole GameObject, so a deactivated menu cannot
            // be reactivated unless a subclass overrides this.
            Destroy(this.gameObject);
        }

        private UiDef UiDefCache;

        public virtual UiDef GetUiDef()
        {
            // Built once and cached. The id comes from this instance's hash code, and the tooltip
            // is a localised fallback naming the class.
            if (UiDefCache == null)
                UiDefCache = new UiDef(this.GetHashCode().ToString(),
                                        new System.Guid("c08c87e4-99c3-494a-a728-a956fdfe2afe"),
                                        new ToolTip(_locFile.Format("Tip_ASpecialDescriptionWritten", "<<{0}>>- this UI does not have a special description written for it.", GetDefaultName()), 200f));
            return UiDefCache;
        }

        public virtual string GetDefaultName()
        {
            return GetType().Name;
        }

        public float _activationTime;

        public virtual bool StillHasAValidSubject()
        {
            return true;
        }

        public virtual bool IsThisYourSubject(object obj)
        {
            return false;
        }

        public float TimeSinceActivation
        {
            // Measured against Time.realtimeSinceStartup, while _activationTime is taken from the
            // GameTimer cache. The two readings come from different sources.
            get { return Time.realtimeSinceStartup - _activationTime; }
        }

        public bool ActivateGui(GuiActivateType type = GuiActivateType.DefImodally)
        {
            _activationTime = GameTimer.Instance.RealTimeSinceStartUpCache;
            return GuiDisplayer.GetInternal().ActivateUi(this, type);
        }

        public bool ActivateGuiToggle(GuiActivateType activateType, GuiActivateToggleType toggleType)
        {
            _activationTime = GameTimer.Instance.RealTimeSinceStartUpCache;
            return GuiDisplayer.GetInternal().ActivateUiToggle(this, activateType, toggleType);
        }

        public bool DeactivateGui(GuiDeactivateType type = GuiDeactivateType.DefNotForced)
        {
            bool deactivated = GuiDisplayer.GetInternal().DeactivateUi(this);
            // Only a forced deactivation that actually succeeded raises the game-menu-desired
            // event.
            if (deactivated && type == GuiDeactivateType.Forced)
            {
                new GameEvents().__GameMenuDesired();
            }

            return deactivated;
        }

        public void OnGui()
        {
        }

        public virtual bool OnBeforeWindowClose()
        {
            return true;
        }

        public virtual void EscapePressed()
        {
            // Escape closes the menu only if OnBeforeWindowClose agrees, and it closes with the
            // default, non-forced type.
            if (OnBeforeWindowClose()) DeactivateGui();
        }

        public virtual void FixedUpdateWhenActive(ITimeStep t)
        {
        }

        public virtual void UpdateWhenActive(ITimeStep t)
        {
        }

        public virtual void LateUpdateWhenActive()
        {
        }

        /// <summary>
        /// Returns the new state: true means the menu was just activated. The return value ignores
        /// whether ActivateGui or DeactivateGui succeeded.
        /// </summary>
        public bool ToggleGui()
        {
            if (MenuActive)
            {
                DeactivateGui();
                return false;
            }
            else
            {
                ActivateGui();
                return true;
            }
        }

        void IGui_GuiSystem.FallenIntoStack()
        {
            // The guard makes repeated FallenIntoStack calls fire OnFallenIntoStack only on the
            // first one.
            if (!taggedAsInStack)
            {
                taggedAsInStack = true;
                OnFallenIntoStack();
            }
        }

        void IGui_GuiSystem.RisenOutOfStack()
        {
            // Only fires OnRisenOutOfStack if the menu had been marked as in the stack.
            if (taggedAsInStack)
            {
                taggedAsInStack = false;
                OnRisenOutOfStack();
            }

        }

        void IGui_GuiSystem.ClosureOfOtherSimultaneousUi()
        {
            OnClosureOfOtherSimultaneousUi();
        }

        protected virtual void OnFallenIntoStack()
        {
        }

        protected virtual void OnRisenOutOfStack()
        {
        }

        protected virtual void OnClosureOfOtherSimultaneousUi()
        {
        }

        public virtual bool ReturnTrueIfNeedsDeactivating()
        {
            return false;
        }

        public virtual System.Collections.Generic.List<Rect> GetRects()
        {
            return new System.Collections.Generic.List<Rect>();
        }

        public virtual void SetRects(System.Collections.Generic.List<Rect> rects)
        {
        }
    }
}
