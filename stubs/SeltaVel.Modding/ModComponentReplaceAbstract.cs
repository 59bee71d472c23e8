// Replacement for the framework's ModComponentReplaceAbstract, written from its callers.
using SeltaVel.Core.Id;

namespace SeltaVel.Modding
{
	/// <summary>
	/// A definition that redirects one component to another: the guid to replace and the guid to
	/// replace it with.
	/// </summary>
	public abstract class ModComponentReplaceAbstract : ModComponentAbstract
	{
		public ReferenceToComponentId GuidToReplace { get; set; } = new ReferenceToComponentId();

		public ReferenceToComponentId GuidToReplaceWith { get; set; } = new ReferenceToComponentId();
	}
}
