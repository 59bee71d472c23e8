/*
 * Pairs a material packet with a StorageCap draw limit and converts between the caller's units and
 * materials at a fixed rate. A full take must pass both the packet's stock and the cap. A partial
 * take draws from the cap first and then asks the packet for what the cap allowed, reporting which
 * one limited the result.
 */
using SeltaVel.Core.Logger;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Storage
{
	public class StorageSystem : IStorageSystem
	{
		public IStorageAccessCap Cap { get; }

		public StorageSystem(IResourcePacket materials, float valueInMaterials, float capacityPerUnit, float freeUnits, string name)
		{
			this._materials = materials;
			this._valueInMaterials = valueInMaterials;
			this.Cap = new StorageCap(capacityPerUnit, freeUnits, name);
		}

		public StoresAvailability TakeIfPossible(float amount, bool doTheTake = true)
		{
			if (float.IsNaN(amount))
			{
				AdvLogger.LogError("NaN found in amount requested to take", LogOptions.LogToFile);
				return StoresAvailability.Yes;
			}
			// Stock is checked before the cap, so NotEnoughMaterial wins when both fall short. At
			// a rate of 2, 10 units need 20 materials.
			float materialAmount = amount * this._valueInMaterials;
			if (this._materials.Quantity < materialAmount)
			{
				return StoresAvailability.NotEnoughMaterial;
			}
			if (this.Cap.TakeIfPossible(materialAmount, doTheTake))
			{
				if (doTheTake)
				{
					// Materials leave the packet only after the cap has already been charged.
					this._materials.Take(materialAmount);
				}
				return StoresAvailability.Yes;
			}
			return StoresAvailability.NotEnoughAccess;
		}

		public float TakeAsMuchAsWeCanAndReturnWhatWeTook(float amount, out float stillNeeded, out StoresAvailability limitingFactor)
		{
			if (float.IsNaN(amount))
			{
				AdvLogger.LogError("NaN found in amount desired", LogOptions.LogToFile);
				stillNeeded = 0f;
				limitingFactor = StoresAvailability.Yes;
				return 0f;
			}
			limitingFactor = StoresAvailability.Yes;
			float materialAmount = amount * this._valueInMaterials;
			float stillNeededForAccess;
			materialAmount = this.Cap.TakeAsMuchAsWeCanAndReturnWhatWeTook(materialAmount, out stillNeededForAccess);
			// Back in caller units: if the cap allowed 14 of 20 materials at a rate of 2, then 3
			// units still need access.
			stillNeededForAccess /= this._valueInMaterials;
			if (stillNeededForAccess > 0f)
			{
				limitingFactor = StoresAvailability.NotEnoughAccess;
			}
			// A material shortfall overrides an access shortfall as the reported limit, and both
			// shortfalls are summed into stillNeeded.
			stillNeeded = this._materials.TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(materialAmount) / this._valueInMaterials;
			if (stillNeeded > 0f)
			{
				limitingFactor = StoresAvailability.NotEnoughMaterial;
			}
			stillNeeded += stillNeededForAccess;
			return amount - stillNeeded;
		}

		public void GiveBack(float cost)
		{
			if (float.IsNaN(cost))
			{
				AdvLogger.LogError("NaN found in cost", LogOptions.LogToFile);
				return;
			}
			// Refunds both sides. The cap clamps to its ceiling, while the packet is given the
			// full amount.
			float materialAmount = cost * this._valueInMaterials;
			this.Cap.GiveBack(materialAmount);
			this._materials.Give(materialAmount);
		}

		public StoresAvailability IsThereAccessibleStorageAtAll()
		{
			// Depends only on the packet's maximum, not on the cap.
			return (this._materials.Maximum > 0f) ? StoresAvailability.Yes : StoresAvailability.NotEnoughAccess;
		}

		/// <summary>
		/// Units usable right now: the lower of the stock and the remaining draw limit, both in
		/// materials, turned into the caller's units.
		/// </summary>
		public float CheckQuantity()
		{
			float usableMaterials = this._materials.fQuantity;
			usableMaterials = Mathf.Min(this.Cap.Capacity, usableMaterials);
			return usableMaterials / this._valueInMaterials;
		}

		public float TheMaterialLevel()
		{
			return this._materials.fQuantity;
		}

		public float TheMaterialCapacity()
		{
			return this._materials.Maximum;
		}

		private readonly IResourcePacket _materials;

		private readonly float _valueInMaterials;
	}
}
