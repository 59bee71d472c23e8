// Replacement for the framework's ChunkMeshRedrawScheduler (the one scheduler of construct chunk mesh redraws, made at the game's start), written from its callers.
namespace SeltaVel.Common.ChunkCreators.Scheduling
{
	public class ChunkMeshRedrawScheduler
	{
		static readonly object Sync = new object();
		static ChunkMeshRedrawScheduler _instance;

		public static ChunkMeshRedrawScheduler Instance
		{
			get
			{
				lock (Sync)
				{
					return _instance ?? (_instance = new ChunkMeshRedrawScheduler());
				}
			}
		}
	}
}
