// Replacement for the framework's AllConstructExtraTypes, written from its callers.

namespace SeltaVel.Common.Modules
{
	/// <summary>
	/// The modules of one construct of type TConstruct, each told of the blocks added to and removed from it.
	/// </summary>
	public class AllConstructExtraTypes<TConstruct, TBlock, TBlockPart> : ConstructModuleDictionary
	{
		public void BlockAdded(TBlock block, Added addType)
		{
			foreach (object module in _modules.ToArray())
			{
				AbstractAllConstructModule<TConstruct, TBlock, TBlockPart> m = module as AbstractAllConstructModule<TConstruct, TBlock, TBlockPart>;
				if (m != null)
				{
					m.BlockAdded(block, addType);
				}
			}
		}

		public void BlockRemoved(TBlock block, Removed removeType)
		{
			foreach (object module in _modules.ToArray())
			{
				AbstractAllConstructModule<TConstruct, TBlock, TBlockPart> m = module as AbstractAllConstructModule<TConstruct, TBlock, TBlockPart>;
				if (m != null)
				{
					m.BlockRemoved(block, removeType);
				}
			}
		}
	}
}
