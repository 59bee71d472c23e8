/*
 * Extends IBlocksWithTextRestricted, which already brings IRestrictedModuleInterface, adding calls
 * to apply, load and save TextAndIdentifiers.
 */
using SeltaVel.Ftd.Constructs.Modules.All.Text;
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.BlocksWithText
{
	public interface IBlocksWithText : IBlocksWithTextRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
		void ApplyTextAndIdentifiers();

		void OnLoadOfTextAndIdentifiers(TextAndIdentifiers textAndIdent);

		TextAndIdentifiers GetTextAndIdentifiersToSave();
	}
}
