/*
 * A property bag holding the layout asset, test manager and main-GUI link, the same three that
 * QualificationGUI.Setup sets on each of its sub-GUIs.
 */
using SeltaVel.ScriptableObjects;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces.Qualification
{
    public class QualificationSubGUI
    {
        public SO_QualGUI SO { get; set; }
        public I_GUI_TestManager iTestManager { get; set; }
        public I_QualSubGUI_QualGUI iMainGUI { get; set; }
    }
}
