// Replacement for the framework's SingleSceneInstanceGui, written from its callers.
namespace SeltaVel.Ui.Displayer.Types
{
	/// <summary>A GUI of which there is one per scene; subclasses drop their instance when the scene changes.</summary>
	public abstract class SingleSceneInstanceGui : GuiAbstractBase
	{
		/// <summary>Called when the scene changes.</summary>
		public virtual void OnSceneChanged()
		{
		}
	}
}
