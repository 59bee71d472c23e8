/*
 * A console screen segment that draws VehicleList.ShowList each time its UI entry runs.
 */
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Segments;

namespace Ftd.Multiplayer
{
    public class VehicleListSegment : ScreenSegmentAbstract
    {
        public VehicleListSegment(ConsoleUiScreen ourScreen) : base(ourScreen)
        {

        }

        protected override void UiEntry(ScreenSegmentDisplayOptions options)
        {
            VehicleList.ShowList();
        }
    }
}
