/*
 * Tracks a draw limit in materials: Capacity is what can be taken now and MaxCapacity is its
 * ceiling, both grown by units times a per-unit size. Takes lower Capacity, and GrowCapacity
 * refills it toward the ceiling at a full MaxCapacity per 60 of dt. RemoveCapacity never lets the
 * ceiling drop below the amount granted by the free units at construction.
 */
using System;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Storage
{
	public class StorageCap : IStorageAccessCap
	{
		public static ILocFile _locFile = Loc.GetFile("Modules_Main_Storage_StorageCap");

		private readonly float _capacityPerUnit;

		public readonly float _minimumMaxCapacityEver;

		public string Name { get; }

		public float Capacity { get; private set; }

		public float MaxCapacity { get; private set; } = 0f;


		public StorageCap(float capacityPerUnit, float freeUnits, string name)
		{
			this._capacityPerUnit = capacityPerUnit;
			this.Name = name;
			// Capacity starts full: 10 free units at 5 per unit give a Capacity and MaxCapacity of
			// 50, which also becomes the floor.
			this.AddCapacity(freeUnits);
			this._minimumMaxCapacityEver = this.MaxCapacity;
		}

		public string Describe()
		{
			return _locFile.Format("Return_MatsExtractable", "{0} mats extractable as {1} per min. {2} remaining!", new object[]
			{
				Rounding.R0(this.MaxCapacity),
				this.Name,
				Rounding.R0(this.Capacity)
			});
		}

		public void AddCapacity(float capacityUnits)
		{
			this.Capacity += this._capacityPerUnit * capacityUnits;
			this.MaxCapacity += this._capacityPerUnit * capacityUnits;
		}

		public void RemoveCapacity(float capacityUnits)
		{
			this.MaxCapacity -= this._capacityPerUnit * capacityUnits;
			this.MaxCapacity = Math.Max(this.MaxCapacity, this._minimumMaxCapacityEver);
			this.Capacity = Math.Min(this.Capacity, this.MaxCapacity);
		}

		public float CapacityFraction
		{
			get
			{
				// With a MaxCapacity of 0 the result is NaN (0/0).
				return this.Capacity / this.MaxCapacity;
			}
		}

		public bool TakeIfPossible(float amountInMats, bool doTheTake = true)
		{
			// A NaN request is logged and reported as success without changing Capacity.
			if (float.IsNaN(amountInMats))
			{
				AdvLogger.LogError("NaN found in amountInMats", LogOptions.LogToFile);
				return true;
			}
			// A full cap lets any amount through, so Capacity can go negative: at 50 of 50, taking
			// 80 leaves -30.
			if (this.Capacity >= amountInMats || this.Capacity == this.MaxCapacity)
			{
				if (doTheTake)
				{
					this.Capacity -= amountInMats;
				}
				return true;
			}
			return false;
		}

		public float TakeAsMuchAsWeCanAndReturnWhatWeTook(float amountInMats, out float stillNeeded)
		{
			if (float.IsNaN(amountInMats))
			{
				AdvLogger.LogError("NaN found in amountInMats", LogOptions.LogToFile);
				stillNeeded = 0f;
				return 0f;
			}
			if (this.Capacity > 0f)
			{
				float taken = Math.Min(amountInMats, this.Capacity);
				stillNeeded = amountInMats - taken;
				this.Capacity -= taken;
				return taken;
			}
			stillNeeded = amountInMats;
			return 0f;
		}

		public void GiveBack(float costinMaterials)
		{
			this.Capacity += costinMaterials;
			// Returned material beyond the ceiling is dropped.
			this.Capacity = Math.Min(this.Capacity, this.MaxCapacity);
		}

		public void GrowCapacity(float dt)
		{
			// With a MaxCapacity of 120 and a dt of 0.5, growth is 1.
			float growth = this.MaxCapacity * dt / 60f;
			this.Capacity += growth;
			this.Capacity = Math.Min(this.Capacity, this.MaxCapacity);
		}
	}
}
