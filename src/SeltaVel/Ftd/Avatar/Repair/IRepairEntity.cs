/*
 * Assigns and checks Blocks, reports whether the entity still exists, and answers two
 * faster-option questions.
 */
namespace SeltaVel.Ftd.Avatar.Repair
{
	public interface IRepairEntity
	{
		void AssignBlock(Block B);

		bool IsBlockAssigned(Block B);

		bool StillExists();

		bool AllowFasterOption();

		bool IsFasterOption();
	}
}
