/*
 * A rule that can be toggled, adds interpreters to a screen segment table, and runs with a time
 * step and battle state.
 */
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Modes.CustomBattleMode;
using SeltaVel.Ui.Consoles.Segments;

namespace SeltaVel.Ui.CustomBattleMode
{
	public interface IRule
	{
		void AddInterpretters(ScreenSegmentTable table);
		bool Enabled { get; set; }
		void Run(ITimeStep dt, CustomBattleModeState state);
	}
}
