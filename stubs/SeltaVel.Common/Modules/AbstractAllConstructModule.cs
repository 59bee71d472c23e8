// Replacement for the framework's AbstractAllConstructModule, written from its callers.

namespace SeltaVel.Common.Modules
{
	/// <summary>
	/// A module held by a construct of type TConstruct, told of each block added to or removed from it.
	/// </summary>
	public abstract class AbstractAllConstructModule<TConstruct, TBlock, TBlockPart> : ConstructModuleBase
	{
		protected internal TConstruct _construct;

		protected AbstractAllConstructModule(TConstruct construct)
		{
			_construct = construct;
		}

		public virtual void BlockAdded(TBlock block, Added addType)
		{
		}

		public virtual void BlockRemoved(TBlock block, Removed removeType)
		{
		}
	}
}
