/*
 * Builds the hover tooltip for a resource bar. The resource type given to the constructor decides
 * whether the subclass's GetEnergy or GetMaterial supplies the current amount and the maximum.
 * Both values are rounded to whole numbers, shortened for display and coloured by resource type,
 * then set on the tip display at width 200.
 */
using System;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Rz.Drawing
{
	public abstract class BaseResourceBarUiInstruction : AbstractUiInstruction
	{
        public static ILocFile _locFile = Loc.GetFile("Resources_Drawing_BaseResourceBarUIInstruction");

        private readonly enumResourceType _type;

		protected BaseResourceBarUiInstruction(enumResourceType type)
		{
			_type = type;
		}

		public override void OnMouseHover(ITipDisplay tipDisplay)
		{
			ToolTip text = null;
			switch (_type)
			{
				// With no resource type the tooltip stays null, so the error-log branch below runs
				// instead of setting a tip.
				case enumResourceType.none:
					break;
				case enumResourceType.energy:
					GetEnergy(out float f, out float f2);
					text = new ToolTip(
							_locFile.Format("Tip_EnergyOf", "Energy ({0} of {1})",
							Rounding.R0(f).ToLargeReadable(), Rounding.R0(f2).ToLargeReadable())
							.ColorThisString(ResourceParameters.GetColor(_type)), 200f);
					break;
				case enumResourceType.material:
					GetMaterial(out float f3, out float f4);
					text = new ToolTip(
							_locFile.Format("Tip_MaterialOf", "Material ({0} of {1})",
							Rounding.R0(f3).ToLargeReadable(), Rounding.R0(f4).ToLargeReadable())
							.ColorThisString(ResourceParameters.GetColor(_type)), 200f);
					break;
				default:
					// Any enum value not handled above throws here.
					throw new ArgumentOutOfRangeException();
			}
			ToolTip toolTip = text;
			if (toolTip != null)
			{
				tipDisplay.SetTip(toolTip);
			}
			else
			{
                AdvLogger.LogError("Why is the tip null?", LogOptions.WriteToLogFolder);	
			}
		}

		/// <summary>
		/// f is shown as the current amount and f1 as the maximum, in the "{0} of {1}" text.
		/// </summary>
		protected abstract void GetEnergy(out float f, out float f1);

		protected abstract void GetMaterial(out float f, out float f1);
	}
}
