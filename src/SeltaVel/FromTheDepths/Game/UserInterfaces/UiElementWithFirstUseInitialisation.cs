/*
 * Runs `FirstUsed` once, on the first `GuiEntry` call before `OnGui`; each call returns `OnGui`'s
 * result.
 */
namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	public abstract class UiElementWithFirstUseInitialisation
	{
		private bool _used;

		protected abstract void FirstUsed();

		protected abstract bool OnGui();

		public bool GuiEntry()
		{
			if (!_used)
			{
				_used = true;
				FirstUsed();
			}
			return OnGui();
		}
	}
}
