// Replacement for the framework's ForcePerVolume (a force on each cubic metre, e.g. buoyancy), written from its callers.
namespace SeltaVel.Core.Units
{
	public struct ForcePerVolume
	{
		public ForcePerVolume(double newtonsPerCubicMetre)
		{
			NewtonsPerCubicMetre = newtonsPerCubicMetre;
		}

		public double NewtonsPerCubicMetre { get; }

		public override string ToString() => NewtonsPerCubicMetre + " N/m³";
	}
}
