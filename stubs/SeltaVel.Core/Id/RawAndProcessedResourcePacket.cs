// Replacement for the framework's RawAndProcessedResourcePacket (an amount of material and of energy), written from its callers.
namespace SeltaVel.Core.Id
{
	public class RawAndProcessedResourcePacket
	{
		/// <summary>Material.</summary>
		public float m;

		/// <summary>Energy.</summary>
		public float en;

		public bool IsAnyPresent => m > 0f || en > 0f;

		public void Add(RawAndProcessedResourcePacket other)
		{
			m += other.m;
			en += other.en;
		}
	}
}
