using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets.World.Layouts;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.World.Map
{
	/// <summary>
	/// A class which contains geographic information on boards.
	///
	/// The map cache is the only thing here that matters, but it's not used so is hard-wired off
	/// </summary>
	public class WorldSpecificationMap
	{
		/// <summary>
		/// The boardsection resolution version cache.
		///
		/// If not initiated, then nothing happens :
		/// If initiated, then getting boardsections will reference the cache to see if there's a land block at position
		/// </summary>
		public int[] MapCacheV1 { get; set; } = null;

		/// <summary>
		/// Does nothing, so MapCacheV1 stays null and board sections never use a cache.
		/// </summary>
		public void CacheMap()
		{
		
		}
	}
}
