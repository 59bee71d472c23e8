// Replacement for the framework's AbstractUniqueIdentifierMakerRestricted, written from its callers.
using SeltaVel.Common.Modules;

namespace SeltaVel.Constructs.Modules.Main.Id
{
	/// <summary>
	/// The construct module behind IUniqueIdentifierMaker and IUniqueIdentifierMakerRestricted, held
	/// by a construct of type TConstruct.
	/// </summary>
	public abstract class AbstractUniqueIdentifierMakerRestricted<TConstruct, TBlock, TBlockPart> : AbstractMainConstructModule<TConstruct, TBlock, TBlockPart>, IUniqueIdentifierMaker
	{
		protected AbstractUniqueIdentifierMakerRestricted(TConstruct construct) : base(construct)
		{
		}
	}
}
