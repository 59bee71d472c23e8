// Replacement for the framework's AbstractUiInstruction (a base for marker instructions that do nothing unless overridden), written from its callers.
namespace SeltaVel.Core.Drawing
{
	public abstract class AbstractUiInstruction : IUiInstruction
	{
		/// <summary>Names the marker's tool tip.</summary>
		protected string tooltipString = "";

		public virtual void LeftClick()
		{
		}

		public virtual void RightClick()
		{
		}

		public virtual void OnMouseHover(ITipDisplay tipDisplay)
		{
		}

		public virtual IUiInstruction CleanUp()
		{
			return null;
		}
	}
}
