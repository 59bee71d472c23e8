// Replacement for the framework's ITipDisplay (somewhere a tool tip can be shown), written from its callers.
using SeltaVel.Ui.Tips;

namespace SeltaVel.Core.Drawing
{
	public interface ITipDisplay
	{
		void SetTip(IToolTip tip);
	}
}
