/*
 * Single DecorationDeleted callback that receives a DecorationTab.
 */
namespace SeltaVel.Ftd.Constructs.Modules.All.Decorations
{
	public interface IDecorationUi
	{
		void DecorationDeleted(DecorationTab tab);
	}
}
