/*
 * Fires on low material storage capacity, but only after the capacity has fallen below its highest
 * seen value. A construct that starts small therefore never fires from its starting size.
 */
using System.Text;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Scuttling
{
	public class MinMaterialStorageScuttlingRule : ScuttlingRule
	{
		public static ILocFile _locFile = Loc.GetFile("Modules_Main_Scuttling_MinMaterialStorageScuttlingRule");

		protected override float PointsToAdd
		{
			get
			{
				return 1f;
			}
		}

		public MinMaterialStorageScuttlingRule(MainConstructScuttlling scuttlingModule, string ruleName) : base(scuttlingModule, ruleName)
		{
		}

		protected override bool CustomCheck(StringBuilder sb)
		{
			float maximum = this._construct.GetForce().Material.Maximum;
			this._maxCapacity = Mathf.Max(this._maxCapacity, maximum);
			if (maximum < this._maxCapacity)
			{
				if (maximum < this._thresholdValue.Us)
				{
					// Reuses the low-materials text, so this rule's message matches the quantity
					// rule's.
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
		/// Peak storage maximum across calls, starting at 0.
		/// </summary>
		private float _maxCapacity = 0f;
	}
}
