/*
 * Base for the map editor sub-panels: SO and iCamera are assigned from outside, and each subclass
 * implements the update, GUI, deactivation and activation hooks.
 */
using SeltaVel.Ui.Resources;

namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
    public abstract class MapEditorSubGUI
    {
        public SO_MapEditor SO
        {
            get;
            set;
        }

        public I_MapCameraControl iCamera
        {
            get;
            set;
        }

        public abstract void RegularUpdateEntry();

        public abstract void GUIEntry();

        public abstract void NotInUse();

        public abstract void OnGuiActive();
    }
}
