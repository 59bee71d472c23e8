/*
 * Full shell interface: four float arrays for radar, sonar, surface and above-water areas, and one
 * ShellStorage per side, six in all.
 */
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.Shell
{
	public interface IShell : IShellRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
		float[] RadarCrossSection { get; }

		float[] SurfaceArea { get; }

		float[] SonarCrossSection { get; }

		float[] AboveWaterSurfaceArea { get; }

		ShellStorage Left { get; }

		ShellStorage Right { get; }

		ShellStorage Up { get; }

		ShellStorage Down { get; }

		ShellStorage Forward { get; }

		ShellStorage Back { get; }
	}
}
