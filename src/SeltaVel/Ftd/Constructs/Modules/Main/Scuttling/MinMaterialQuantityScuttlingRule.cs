/*
 * Fires on low stored material, but only once the quantity has dropped below the highest amount
 * seen. A construct still at its peak never fires, even under the threshold.
 */
using System.Text;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Scuttling
{
	public class MinMaterialQuantityScuttlingRule : ScuttlingRule
	{
		public static ILocFile _locFile = Loc.GetFile("Modules_Main_Scuttling_MinMaterialQuantityScuttlingRule");

		protected override float PointsToAdd
		{
			get
			{
				return 1f;
			}
		}

		public MinMaterialQuantityScuttlingRule(MainConstructScuttlling scuttlingModule, string ruleName) : base(scuttlingModule, ruleName)
		{
		}

		protected override bool CustomCheck(StringBuilder sb)
		{
			float fQuantity = this._construct.GetForce().Material.fQuantity;
			this._maxQuantity = Mathf.Max(this._maxQuantity, fQuantity);
			// With 0 stock and a peak of 0 this is false, and the rule stays silent.
			if (fQuantity < this._maxQuantity)
			{
				if (fQuantity < this._thresholdValue.Us)
				{
					sb.Append(_locFile.Get("String_LowMaterials", "Low materials. ", true));
					return true;
				}
				return false;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Peak material quantity across calls, starting at 0.
		/// </summary>
		private float _maxQuantity = 0f;
	}
}
