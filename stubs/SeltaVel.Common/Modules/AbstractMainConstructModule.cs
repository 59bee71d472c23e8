// Replacement for the framework's AbstractMainConstructModule, written from its callers.

namespace SeltaVel.Common.Modules
{
	/// <summary>
	/// A module held by a construct of type TConstruct, told of each block added to or removed from it.
	/// </summary>
	public abstract class AbstractMainConstructModule<TConstruct, TBlock, TBlockPart> : ConstructModuleBase
	{
		protected internal TConstruct _construct;

		protected AbstractMainConstructModule(TConstruct construct)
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
