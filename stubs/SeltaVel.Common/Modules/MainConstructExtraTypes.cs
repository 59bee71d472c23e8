// Replacement for the framework's MainConstructExtraTypes, written from its callers.

namespace SeltaVel.Common.Modules
{
	/// <summary>
	/// The modules of one construct of type TConstruct, each told of the blocks added to and removed from it.
	/// </summary>
	public class MainConstructExtraTypes<TConstruct, TBlock, TBlockPart> : ConstructModuleDictionary
	{
		public void BlockAdded(TBlock block, Added addType)
		{
			foreach (object module in _modules.ToArray())
			{
				AbstractMainConstructModule<TConstruct, TBlock, TBlockPart> m = module as AbstractMainConstructModule<TConstruct, TBlock, TBlockPart>;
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
				AbstractMainConstructModule<TConstruct, TBlock, TBlockPart> m = module as AbstractMainConstructModule<TConstruct, TBlock, TBlockPart>;
				if (m != null)
				{
					m.BlockRemoved(block, removeType);
				}
			}
		}

		/// <summary>
		/// Called once the construct and all its subconstructs have linked up; the modules' own
		/// AfterEverythingLinkedUp follows.
		/// </summary>
		public void EverythingLinkedUp()
		{
		}

		/// <summary>
		/// The modules keep no saved data of their own; nothing is read before the blocks.
		/// </summary>
		public void LoadPrivatePriorToBlocks(object data, object linker)
		{
		}

		/// <summary>
		/// The modules keep no saved data of their own; nothing is read before the blocks.
		/// </summary>
		public void LoadPublicPriorToBlocks(object data, object linker)
		{
		}

		/// <summary>
		/// The modules keep no saved data of their own; nothing is read after the blocks.
		/// </summary>
		public void LoadPublicAfterBlocks(object data, object linker)
		{
		}
	}
}
