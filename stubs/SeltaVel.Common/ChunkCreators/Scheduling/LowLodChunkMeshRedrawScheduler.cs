// Replacement for the framework's LowLodChunkMeshRedrawScheduler (the one scheduler of construct low level-of-detail chunk mesh redraws, made at the game's start), written from its callers.
namespace SeltaVel.Common.ChunkCreators.Scheduling
{
	public class LowLodChunkMeshRedrawScheduler
	{
		static readonly object Sync = new object();
		static LowLodChunkMeshRedrawScheduler _instance;

		public static LowLodChunkMeshRedrawScheduler Instance
		{
			get
			{
				lock (Sync)
				{
					return _instance ?? (_instance = new LowLodChunkMeshRedrawScheduler());
				}
			}
		}
	}
}
