/*
 * Turns a list of possible targets into a parallel bool array that says which targets the local
 * weapon controller may engage. GetApprovedTargetArray first measures each target into per-index
 * arrays, then tests those measurements against limits from WcData and LwcData. This instance owns
 * the buffers and reuses them on every call. Arrays returned by that method and by the getters are
 * therefore overwritten by the next call, and they can be longer than the list; only the first
 * GetValidCount entries are current.
 */
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ftd.BasicResources.Resources.Distribution;

namespace SeltaVel.Blocks.Ai.WeaponControl
{
	public class TargetSelection
	{
		/// <summary>
		/// Set to true when buffers are allocated and never reset afterwards.
		/// </summary>
		public bool Prepared = false;

		private bool[] _array;
		private float[] _altitudes;
		private float[] _speeds;
		private float[] _blocks;
		private float[] _ranges;
		private float[] _detection_errors;
		private float[] _signatures;
		private bool[] _null;

		/// <summary>
		/// A capacity of -1 means no buffers exist yet, so the first Prepare always allocates.
		/// </summary>
		private int _currentCapacity = -1, _validCount = -1;

		/// <summary>
		/// Records count, and grows the buffers to count + 10 only when they are too small,
		/// discarding their old contents; buffers never shrink. For example, counts of 5, 12 and 16
		/// give capacities of 15, 15 (reused) and then 26.
		/// </summary>
		private void Prepare(int count)
		{
			this._validCount = count;

			if (this._currentCapacity < count)
			{
				this._currentCapacity = count + 10;

				this._array = new bool[this._currentCapacity];
				this._altitudes = new float[this._currentCapacity];
				this._speeds = new float[this._currentCapacity];
				this._blocks = new float[this._currentCapacity];
				this._ranges = new float[this._currentCapacity];
				this._detection_errors = new float[this._currentCapacity];
				this._signatures = new float[this._currentCapacity];
				this._null = new bool[this._currentCapacity];

				this.Prepared = true;
			}
		}

		public bool[] GetApprovedTargetArray(WcData data, LwcData lwcData, List<TargetObject> targetList, Vector3 ourPosition)
		{
			var count = targetList.Count;
			Prepare(count);

			for (var index = 0; index < count; index++)
			{
				var target_object = targetList[index];

				// A null target gets only this flag set. Its measurement slots keep old values,
				// and the second loop rejects it first.
				this._null[index] = target_object.IsNull();

				if (!this._null[index])
				{
					this._altitudes[index] = target_object.C.CentreOfMass.y;
					this._speeds[index] = target_object.GetTargetVelocity().magnitude;
					this._blocks[index] = target_object.C.GetNumberAliveBlocks();
					// Range is measured to the centre of mass, and the detection error below is
					// the distance between that point and GetTargetCom.
					this._ranges[index] = (target_object.C.CentreOfMass - ourPosition).magnitude;
					this._detection_errors[index] = Vector3.Distance(target_object.C.CentreOfMass, target_object.GetTargetCom());

					// Only if enabled
					if (lwcData.DetectionSignatureBracket.MoreThanMin || lwcData.DetectionSignatureBracket.LessThanMax)
					{
						// Uses the vector from ourPosition to GetTargetCom; its unit direction and
						// its length go to the assessment that matches SignatureType, and the
						// result's R50 is stored. When both signature bounds are off, the slot
						// keeps a stale value. That is harmless because the signature checks below
						// test the same flags.
						var directionFromThem = (target_object.GetTargetCom() - ourPosition);

						var directionFromTheirPovNorm = directionFromThem.normalized;
						var rangeFromThem = directionFromThem.magnitude;

                        switch ((DetectionSignatureType)(int)lwcData.SignatureType.Us)
                        {
                            case DetectionSignatureType.Visible:
                                {
									this._signatures[index] = target_object.C.AssessVisibleBand(directionFromTheirPovNorm, rangeFromThem, 1f).R50;
									break;
								}
                            case DetectionSignatureType.Radar:
                                {
									this._signatures[index] = target_object.C.AssessActiveRadar(directionFromTheirPovNorm, rangeFromThem, 1f).R50;
									break;
								}
							case DetectionSignatureType.Passive_Radar:
								{
									this._signatures[index] = target_object.C.AssessPassiveRadar(directionFromTheirPovNorm, rangeFromThem, 1f).R50;
									break;
								}
							case DetectionSignatureType.Sonar:
								{
									this._signatures[index] = target_object.C.AssessActiveSonar(directionFromTheirPovNorm, rangeFromThem, 1f).R50;
									break;
								}
							case DetectionSignatureType.Passive_Sonar:
								{
									this._signatures[index] = target_object.C.AssessPassiveSonar(directionFromTheirPovNorm, rangeFromThem, 1f).R50;
									break;
								}
							case DetectionSignatureType.Heat:
								{
									this._signatures[index] = target_object.C.AssessIrBand(directionFromTheirPovNorm, rangeFromThem, 1f).R50;
									break;
								}
							case DetectionSignatureType.Wireless_Snoop:
								{
									this._signatures[index] = target_object.C.AssessWirelessSnooping(directionFromTheirPovNorm, rangeFromThem, 1f).R50;
									break;
								}
						}
                    }
				}
			}

			// Checks run in a fixed order and the first failing check rejects the target. A bound
			// applies only when its LessThanMax or MoreThanMin flag is set, and comparisons are
			// strict, so a value equal to a bound passes. Example: with AltitudeBracket.Upper at
			// 500 and LessThanMax set, a target at altitude 600 is rejected and one at 500 is
			// accepted.
			for (var index = 0; index < count; index++)
			{
				if (this._null[index])
				{
					this._array[index] = false;
					continue;
				}

				if (this._altitudes[index] > lwcData.AltitudeBracket.Upper && lwcData.AltitudeBracket.LessThanMax)
				{
					this._array[index] = false;
					continue;
				}

				if (this._altitudes[index] < lwcData.AltitudeBracket.Lower && lwcData.AltitudeBracket.MoreThanMin)
				{
					this._array[index] = false;
					continue;
				}

				if (this._ranges[index] > data.RangeBracket.Upper && data.RangeBracket.LessThanMax)
				{
					this._array[index] = false;
					continue;
				}

				if (this._ranges[index] < data.RangeBracket.Lower && data.RangeBracket.MoreThanMin)
				{
					this._array[index] = false;
					continue;
				}

				if (this._blocks[index] < lwcData.MinimumSizeToEngage && lwcData.MinimumSizeToEngage.MoreThanMin)
				{
					this._array[index] = false;
					continue;
				}


				if (this._speeds[index] > lwcData.MaximumSpeedToEngage && lwcData.MaximumSpeedToEngage.LessThanMax)
				{
					this._array[index] = false;
					continue;
				}

				if (this._detection_errors[index] > lwcData.MaximumDetectionErrorToEngage && lwcData.MaximumDetectionErrorToEngage.LessThanMax)
				{
					this._array[index] = false;
					continue;
				}

				if (this._signatures[index] > lwcData.DetectionSignatureBracket.Upper && lwcData.DetectionSignatureBracket.LessThanMax)
				{
					this._array[index] = false;
                    continue;
                }

				if (this._signatures[index] < lwcData.DetectionSignatureBracket.Lower && lwcData.DetectionSignatureBracket.MoreThanMin)
				{
					this._array[index] = false;
					continue;
				}

				this._array[index] = true;
			}

			// Returns the internal buffer itself, not a copy.
			return this._array;
		}

		public int GetValidCount()
		{
			return this._validCount;
		}

		/// <summary>
		/// Like the other getters, returns the shared buffer as the latest GetApprovedTargetArray
		/// call filled it; slots for null targets hold stale values.
		/// </summary>
		public float[] GetRanges()
		{
			return this._ranges;
		}

		public float[] GetAltitudes()
		{
			return this._altitudes;
		}

		public float[] GetSpeeds()
		{
			return this._speeds;
		}

		public float[] GetBlocks()
		{
			return this._blocks;
		}
	}
}
