/*
 * Exposes UI instructions for energy and material resource bars.
 */
using SeltaVel.Core.Drawing;

namespace SeltaVel.Ftd.Rz.Drawing
{
	public interface IResourceBarUiInstructions
	{
		IUiInstruction EnergyUiInstruction { get; }
		IUiInstruction MaterialUiInstruction { get; }
	}
}
