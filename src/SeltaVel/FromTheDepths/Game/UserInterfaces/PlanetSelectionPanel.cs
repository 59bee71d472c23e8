/*
 * A SuperScreen subtype whose constructor takes a window, a getter and an action for planet files,
 * and optional confirm-button text.
 */
using System;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
    public class PlanetSelectionPanel : SuperScreen
    {
        public PlanetSelectionPanel(
            ConsoleWindow window,
            Func<Assets.Scripts.Persistence.PlanetFile> current,
            Action<Assets.Scripts.Persistence.PlanetFile> action,
            IVS<string, Assets.Scripts.Persistence.PlanetFile> confirmButtonText = null)
            : base(window)
        {
        }
    }
}
