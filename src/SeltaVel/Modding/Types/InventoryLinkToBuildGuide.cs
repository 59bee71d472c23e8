/*
 * Holds one link from an inventory position to a build guide: the guide's component reference, the
 * button text, the tooltip text and integer X and Y positions in the inventory.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Modding.Types
{
	public class InventoryLinkToBuildGuide
	{
		public ReferenceToComponentId BuildGuideReference { get; set; }

		public string ButtonName { get; set; }

		public string Tooltip { get; set; }

		public int InventoryXPosition { get; set; }

		public int InventoryYPosition { get; set; }

		/// <summary>
		/// The strings start empty, and the reference is created here, so a new link always has a
		/// non-null reference for PostLoadInitiate to hand to the linker.
		/// </summary>
		public InventoryLinkToBuildGuide()
		{
			this.ButtonName = "";
			this.Tooltip = "";
			this.BuildGuideReference = new ReferenceToComponentId();
		}
	}
}
