/*
 * Supplies the manager's factory hooks: a new package is built blank whatever id is requested, and
 * every package reports Guid.Empty as its id.
 */
using System;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

namespace SeltaVel.Blocks.Tutorials
{
	public class SpawnPackageManager : PackageManager<SpawnPackage>
	{
		public SpawnPackageManager(uint uniqueId, uint startingId = 0u) : base(uniqueId, startingId)
		{
		}

		protected override SpawnPackage MakeSystem(Guid id)
		{
			return new SpawnPackage();
		}

		protected override Guid GetIdOfSystem(SpawnPackage system)
		{
			return Guid.Empty;
		}
	}
}
