/*
 * Decides how strictly a placed block's rotation must match a building instruction, and later
 * checks a rotation against the ideal one. CalculateRotation picks a RotationCheckType from the
 * item's structural flag and size, or else by turning its connection or attach directions through
 * quarter turns to see whether the direction set changes. ChangeFlag merges those Forward and Up
 * findings. IsOkay rotates the same direction set by the current and ideal rotations and compares
 * the results within a small tolerance; all state is local to each call.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Types;
using SeltaVel.Modding.Types;

namespace SeltaVel.Ftd.LearningMaterial.BuildingInstructions.Sets.Instructions
{
	public static class RotationAutoResolveLogic
	{
		/// <summary>
		/// A null item needs no check. Structural items are judged by size: non-uniform volume
		/// factors give Mesh for one array position and ForwardAndUp otherwise, while uniform ones
		/// give Volume when spanning several positions and Off for one. Other items are judged by
		/// their directions.
		/// </summary>
		public static RotationCheckType CalculateRotation(ItemDefinition item)
		{
			bool noItem = item == null;
			RotationCheckType result;
			if (noItem)
			{
				result = RotationCheckType.Off;
			}
			else
			{
				RotationCheckType rotationCheckType = RotationCheckType.Off;
				if (item.ExtraSettings.StructuralComponent)
				{
					bool notUniform = item.SizeInfo.VolumeFactor != 1f || item.SizeInfo.VolumeBuoyancyExtraFactor != 1f;
					if (notUniform)
					{
						rotationCheckType = ((item.SizeInfo.ArrayPositionsUsed != 1L) ? RotationCheckType.ForwardAndUp : RotationCheckType.Mesh);
					}
					else
					{
						bool spansSeveralCells = item.SizeInfo.ArrayPositionsUsed > 1L;
						if (spansSeveralCells)
						{
							rotationCheckType = RotationCheckType.Volume;
						}
					}
				}
				else
				{
					// Items with a valid block group reference use their group send and receive
					// directions; otherwise attach directions stand in for both, so the same set
					// is tested twice.
					bool isValidReference = item.Code.GroupConnectionInfo.BlockGroupReference.IsValidReference;
					if (isValidReference)
					{
						rotationCheckType = RotationAutoResolveLogic.CaresAboutRotation(item.Code.GroupConnectionInfo.SendDirections, item.Code.GroupConnectionInfo.ReceiveDirections);
					}
					else
					{
						rotationCheckType = RotationAutoResolveLogic.CaresAboutRotation(item.AttachDirections, item.AttachDirections);
					}
				}
				result = rotationCheckType;
			}
			return result;
		}

		/// <summary>
		/// Starts from Off, so a Forward finding from one set and an Up finding from the other
		/// combine into ForwardAndUp through ChangeFlag.
		/// </summary>
		private static RotationCheckType CaresAboutRotation(DirectionalChoices sendDirections, DirectionalChoices receiveDirections)
		{
			RotationCheckType checkType = RotationCheckType.Off;
			checkType = RotationAutoResolveLogic.CheckRotationType(checkType, sendDirections);
			checkType = RotationAutoResolveLogic.CheckRotationType(checkType, receiveDirections);
			return checkType;
		}

		/// <summary>
		/// Tries turns of 90, 180 and 270 degrees on the second Euler angle, then on the third; the
		/// first turn that changes the point set adds Forward or Up respectively. All six
		/// directions map onto themselves under any quarter turn, and no directions give an empty
		/// set, so both leave the flag unchanged.
		/// </summary>
		private static RotationCheckType CheckRotationType(RotationCheckType flag, DirectionalChoices dirs)
		{
			List<Vector3d> pointsOfInterest = RotationAutoResolveLogic.GetPointsOfInterest(dirs);
			// The copy only gives the working list the right length; each turn overwrites every
			// entry from pointsOfInterest, so the 180 and 270 degree turns are not stacked on
			// earlier ones.
			List<Vector3d> turnedPoints = new List<Vector3d>(pointsOfInterest);
			for (int i = 1; i <= 3; i++)
			{
				for (int j = 0; j < turnedPoints.Count; j++)
				{
					turnedPoints[j] = EoMaths.LocalPointToGlobalPoint(pointsOfInterest[j], Quaterniond.Euler(0.0, (double)(90 * i), 0.0), Vector3d.Zero);
				}
				bool turnChangedSet = !RotationAutoResolveLogic.ComparePoints(pointsOfInterest, turnedPoints);
				if (turnChangedSet)
				{
					flag = RotationAutoResolveLogic.ChangeFlag(flag, RotationCheckType.Forward);
					break;
				}
			}
			for (int k = 1; k <= 3; k++)
			{
				for (int l = 0; l < turnedPoints.Count; l++)
				{
					turnedPoints[l] = EoMaths.LocalPointToGlobalPoint(pointsOfInterest[l], Quaterniond.Euler(0.0, 0.0, (double)(90 * k)), Vector3d.Zero);
				}
				bool turnChangedSet = !RotationAutoResolveLogic.ComparePoints(pointsOfInterest, turnedPoints);
				if (turnChangedSet)
				{
					flag = RotationAutoResolveLogic.ChangeFlag(flag, RotationCheckType.Up);
					break;
				}
			}
			return flag;
		}

		private static List<Vector3d> GetPointsOfInterest(DirectionalChoices dirs)
		{
			List<Vector3d> points = new List<Vector3d>();
			if (dirs.Forwards)
			{
				points.Add(Vector3d.Forward);
			}
			if (dirs.Back)
			{
				points.Add(Vector3d.Backward);
			}
			if (dirs.Left)
			{
				points.Add(Vector3d.Left);
			}
			if (dirs.Right)
			{
				points.Add(Vector3d.Right);
			}
			if (dirs.Up)
			{
				points.Add(Vector3d.Up);
			}
			if (dirs.Down)
			{
				points.Add(Vector3d.Down);
			}
			return points;
		}

		/// <summary>
		/// Sets match when every point of each list lies within tolerance of a point in the other,
		/// in any order; callers here pass lists built from the same points, so lengths are equal.
		/// </summary>
		private static bool ComparePoints(List<Vector3d> originalPoints, List<Vector3d> newPoints)
		{
			for (int i = 0; i < newPoints.Count; i++)
			{
				bool missingFromOriginal = !RotationAutoResolveLogic.SeeIfInList(originalPoints, newPoints[i]);
				if (missingFromOriginal)
				{
					return false;
				}
			}
			for (int j = 0; j < newPoints.Count; j++)
			{
				bool missingFromNew = !RotationAutoResolveLogic.SeeIfInList(newPoints, originalPoints[j]);
				if (missingFromNew)
				{
					return false;
				}
			}
			return true;
		}

		private static bool SeeIfInList(List<Vector3d> list, Vector3d point)
		{
			for (int i = 0; i < list.Count; i++)
			{
				// A squared distance under 0.1 is a distance under about 0.32, while distinct axis
				// unit vectors are at least sqrt 2 apart, so this only absorbs rotation rounding.
				bool samePoint = (double)(list[i] - point).sqrMagnitude < 0.1f;
				if (samePoint)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// ForwardAndUp on either side wins, Forward with Up in either order gives ForwardAndUp,
		/// and Off takes the required value. Repeats such as Forward with Forward, or Up with Off,
		/// keep current. A current Mesh or Volume throws unless ForwardAndUp is involved.
		/// </summary>
		public static RotationCheckType ChangeFlag(RotationCheckType current, RotationCheckType required)
		{
			bool eitherIsForwardAndUp = current == RotationCheckType.ForwardAndUp || required == RotationCheckType.ForwardAndUp;
			RotationCheckType result;
			if (eitherIsForwardAndUp)
			{
				result = RotationCheckType.ForwardAndUp;
			}
			else
			{
				bool currentIsForward = current == RotationCheckType.Forward;
				if (currentIsForward)
				{
					bool requiredIsUp = required == RotationCheckType.Up;
					if (requiredIsUp)
					{
						result = RotationCheckType.ForwardAndUp;
						return result;
					}
				}
				else
				{
					bool currentIsUp = current == RotationCheckType.Up;
					if (currentIsUp)
					{
						bool requiredIsForward = required == RotationCheckType.Forward;
						if (requiredIsForward)
						{
							result = RotationCheckType.ForwardAndUp;
							return result;
						}
					}
					else
					{
						bool currentIsOff = current == RotationCheckType.Off;
						if (currentIsOff)
						{
							result = required;
							return result;
						}
						throw new NotImplementedException("No handling for this case");
					}
				}
				result = current;
			}
			return result;
		}

		/// <summary>
		/// Chooses directions as CalculateRotation does, and passes only if both sets look the same
		/// under the current rotation as under the ideal one.
		/// </summary>
		public static bool IsOkay(ItemDefinition item, Quaterniond curentRotation, Quaterniond idealRotation)
		{
			bool isValidReference = item.Code.GroupConnectionInfo.BlockGroupReference.IsValidReference;
			bool result;
			if (isValidReference)
			{
				result = RotationAutoResolveLogic.CheckBoth(item.Code.GroupConnectionInfo.SendDirections, item.Code.GroupConnectionInfo.ReceiveDirections, curentRotation, idealRotation);
			}
			else
			{
				result = RotationAutoResolveLogic.CheckBoth(item.AttachDirections, item.AttachDirections, curentRotation, idealRotation);
			}
			return result;
		}

		private static bool CheckBoth(DirectionalChoices sendDirections, DirectionalChoices receiveDirections, Quaterniond curentRotation, Quaterniond idealRotation)
		{
			return RotationAutoResolveLogic.CheckOne(sendDirections, curentRotation, idealRotation) && RotationAutoResolveLogic.CheckOne(receiveDirections, curentRotation, idealRotation);
		}

		/// <summary>
		/// Rotates every point by both quaternions and compares the sets; a block with no
		/// directions always passes because the comparison loop never runs.
		/// </summary>
		private static bool CheckOne(DirectionalChoices dirs, Quaterniond currentRotation, Quaterniond idealRotation)
		{
			List<Vector3d> pointsOfInterest = RotationAutoResolveLogic.GetPointsOfInterest(dirs);
			List<Vector3d> currentPoints = new List<Vector3d>(pointsOfInterest);
			List<Vector3d> idealPoints = new List<Vector3d>(pointsOfInterest);
			for (int i = 0; i < currentPoints.Count; i++)
			{
				currentPoints[i] = currentRotation * pointsOfInterest[i];
				idealPoints[i] = idealRotation * pointsOfInterest[i];
			}
			for (int j = 0; j < currentPoints.Count; j++)
			{
				bool setsDiffer = !RotationAutoResolveLogic.ComparePoints(currentPoints, idealPoints);
				if (setsDiffer)
				{
					return false;
				}
			}
			return true;
		}
	}
}
