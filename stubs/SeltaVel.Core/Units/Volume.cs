// Replacement for the framework's Volume (a volume, kept in cubic metres), written from its callers.
namespace SeltaVel.Core.Units
{
	public struct Volume
	{
		public Volume(double cubicMetres)
		{
			M3 = cubicMetres;
		}

		public double M3 { get; }

		public bool IsPositive => M3 > 0.0;
	}
}
