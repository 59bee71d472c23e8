/*
 * A three-dimensional int dictionary that passes a fixed 128 to its base.
 */
using SeltaVel.Core.Collections.Arrays;

namespace SeltaVel.Blocks.Separator
{
	public class SeparatorVisitedStorage : ThreeDDictionary<int>
	{
		public SeparatorVisitedStorage() : base(128)
		{
		}
	}
}
