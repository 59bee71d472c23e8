/*
 * Creates a vehicle AI console for the node's master, registers builders that add a PID tab and an
 * AI screen bound to the node, then activates and returns it.
 */
using SeltaVel.Ai;
using SeltaVel.Ai.Uis;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Displayer;

namespace SeltaVel.Ai
{
    public static class AiUiBuilder
    {
        public static VehicleAiUi LaunchUi(AiNode node, GuiActivateType activateType, string name = null)
        {
            VehicleAiUi vehicleAiUi = new VehicleAiUi(node.Master);
            vehicleAiUi.AddExtraBuilder(delegate (ConsoleWindow w)
            {
                // Each screen is tied to the UI's first window, not to w.
                w.EnsureThisScreen(new PidTab(vehicleAiUi.Windows[0], node));
            });
            vehicleAiUi.AddExtraBuilder(delegate (ConsoleWindow w)
            {
                w.EnsureThisScreen(new FtdAiScreen(vehicleAiUi.Windows[0], node));
            });
            vehicleAiUi.ActivateGui(activateType);
            return vehicleAiUi;
        }
    }
}
