/*
 * Holds one resource amount as a double with a float maximum. It offers a float view of the
 * amount, fraction and display strings, and a gather rate that grows with the square root of the
 * amount.
 */
using System;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets
{
	[Serializable]
	public class ResourceLevel : ResourceLevelAbstract
	{
		static ResourceLevel()
		{
			ResourceLevel._locFile = Loc.GetFile("Resources_Stores_Packets_ResourceLevel");
		}

		public override enumResourceType Type { get; set; }

		public override double Quantity { get; set; }

		/// <summary>
		/// Defaults to positive infinity, meaning unbounded.
		/// </summary>
		public override float Maximum { get; set; }

		/// <summary>
		/// Excluded from JSON because it only mirrors Quantity. Reading it casts to float, which
		/// can lose precision on large amounts.
		/// </summary>
		[JsonIgnore]
		public override float fQuantity
		{
			get
			{
				return (float)this.Quantity;
			}
			set
			{
				this.Quantity = (double)value;
			}
		}

		public ResourceLevel()
		{
			this.Quantity = 0.0;
			this.Maximum = float.PositiveInfinity;
		}

		public ResourceLevel DeepCopy()
		{
			return new ResourceLevel
			{
				Type = this.Type,
				Quantity = this.Quantity,
				Maximum = this.Maximum
			};
		}

		public float Fraction(float divZeroDefault)
		{
			// A Maximum of zero returns the caller's default instead of dividing. With the default
			// infinite Maximum, any finite quantity gives 0.
			if (this.Maximum == 0f)
			{
				return divZeroDefault;
			}
			return (float)this.Quantity / this.Maximum;
		}

		public string GetStringDescription()
		{
			return ResourceLevel._locFile.Format("Return_Of", "{0} of {1}", new object[]
			{
				Mathf.RoundToInt((float)this.Quantity).ToString(),
				Mathf.RoundToInt(this.Maximum).ToString()
			});
		}

		public override string ToString()
		{
			// Infinite quantities, as set by TeamResourceStore.SetResourcesInfinite, show as a
			// localised "Infinite!" rather than a number.
			if (this.fQuantity == float.PositiveInfinity)
			{
				return ResourceLevel._locFile.Get("Return_Infinite", "Infinite!", true);
			}
			return Mathf.RoundToInt((float)this.Quantity).ToString();
		}

		/// <summary>
		/// For example, quantity 400, t 0.5 and rateFactor 2 give 20 × 0.5 × 2 = 20.
		/// </summary>
		public static float GatherQuantity(float quantity, float maxQuantity, float rateFactor, float t)
		{
			return Mathf.Sqrt(quantity) * t * rateFactor;
		}

		public float MyGatherQuantity(float rateFactor, float t)
		{
			return ResourceLevel.GatherQuantity((float)this.Quantity, this.Maximum, rateFactor, t);
		}

		public static ILocFile _locFile;
	}
}
