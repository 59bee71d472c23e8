using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.Types;

namespace SeltaVel.Ftd.Avatar.Build
{
    public static class BuildFill
    {
        /// <summary>
        /// Breadth-first fill of free cells in the plane through AP at a fixed x, stepping along z
        /// and y. Returns null as soon as any reached cell is out of bounds, meaning the region is
        /// not enclosed. The seed is always included even if it is not free.
        /// </summary>
        public static List<Vector3i> GetContainedListForwardUp(AllConstruct c, Vector3i AP)
        {
	        IAllBasics iAllBasics = c.AllBasics;

			// BFS Search Data
	        int searchIteratorCounter = 0;
	        // The queue is the result list itself. The loop ends when the read index catches up
	        // with the count.
	        int searchTotalCounter = 1;

			// Our block list
			List<Vector3i> positionsToBuild = new List<Vector3i>();

			// Space checker
			IStorageTwoD<bool> y_bool = new TwoDDictionaryTwoD<bool>();

			// Seed the data
            positionsToBuild.Add(AP);
            // Cells are keyed by (z, y) only, since x is constant in this plane. Each cell is
            // marked when queued, so it is added only once.
            y_bool.Write(AP.z,AP.y,true); //seed data

            // Every queued cell is bounds-checked when dequeued, so an open region fails once the
            // fill reaches the edge. Until then the list can grow up to the number of in-bounds
            // cells in the plane.
            while (searchIteratorCounter < searchTotalCounter)
            {
			    // Grab the initial point.
		        AP = positionsToBuild[searchIteratorCounter];

		        // Check for basic failure.
		        if (!(iAllBasics as IAllBasicsRestricted).InBounds(AP))
			        return null;

				// Check the forward block.
				if ((iAllBasics as IAllBasicsRestricted).IsLocalPositionFreeToBuildIn(AP + Vector3i.forward))
				{
					if (!y_bool.Read(AP.z + 1, AP.y))
					{
						searchTotalCounter++;
						positionsToBuild.Add(AP + Vector3i.forward);
						y_bool.Write(AP.z+1,AP.y, true);
					}
				}

				// Check the back block.
				if ((iAllBasics as IAllBasicsRestricted).IsLocalPositionFreeToBuildIn(AP + Vector3i.back))
				{
					if (!y_bool.Read(AP.z - 1, AP.y))
					{
						searchTotalCounter++;
						positionsToBuild.Add(AP + Vector3i.back);
						y_bool.Write(AP.z - 1, AP.y, true);
					}
				}

				// Check the up block.
				if ((iAllBasics as IAllBasicsRestricted).IsLocalPositionFreeToBuildIn(AP + Vector3i.up))
				{
					if (!y_bool.Read(AP.z, AP.y + 1))
					{
						searchTotalCounter++;
						positionsToBuild.Add(AP + Vector3i.up);
						y_bool.Write(AP.z, AP.y + 1, true);
					}
				}

				// Check the down block.
				if ((iAllBasics as IAllBasicsRestricted).IsLocalPositionFreeToBuildIn(AP + Vector3i.down))
				{
					if (!y_bool.Read(AP.z, AP.y - 1))
					{
						searchTotalCounter++;
						positionsToBuild.Add(AP + Vector3i.down);
						y_bool.Write(AP.z, AP.y - 1, true);
					}
				}

				// Increment the counter
				searchIteratorCounter++;
			}

			// Return the List of Positions
			AdvLogger.LogInfo("Found " + positionsToBuild.Count.ToString() + " positions");
	        return positionsToBuild;
		}

		/// <summary>
		/// This is the same fill as GetContainedListForwardUp, but in the plane of fixed y, keyed
		/// by (z, x).
		/// </summary>
		public static List<Vector3i> GetContainedListForwardRight(AllConstruct c, Vector3i AP)
		{
			IAllBasics iAllBasics = c.AllBasics;

			// BFS Search Data
			int searchIteratorCounter = 0;
			int searchTotalCounter = 1;

			// Our block list
			List<Vector3i> positionsToBuild = new List<Vector3i>();

			// Space checker
			IStorageTwoD<bool> y_bool = new TwoDDictionaryTwoD<bool>();

			// Seed the data
			positionsToBuild.Add(AP);
			y_bool.Write(AP.z, AP.x, true); //seed data

			while (searchIteratorCounter < searchTotalCounter)
			{
				// Grab the initial point.
				AP = positionsToBuild[searchIteratorCounter];

				// Check for basic failure.
				if (!(iAllBasics as IAllBasicsRestricted).InBounds(AP))
					return null;

				// Check the forward block.
				if ((iAllBasics as IAllBasicsRestricted).IsLocalPositionFreeToBuildIn(AP + Vector3i.forward))
				{
					if (!y_bool.Read(AP.z + 1, AP.x))
					{
						searchTotalCounter++;
						positionsToBuild.Add(AP + Vector3i.forward);
						y_bool.Write(AP.z + 1, AP.x, true);
					}
				}

				// Check the back block.
				if ((iAllBasics as IAllBasicsRestricted).IsLocalPositionFreeToBuildIn(AP + Vector3i.back))
				{
					if (!y_bool.Read(AP.z - 1, AP.x))
					{
						searchTotalCounter++;
						positionsToBuild.Add(AP + Vector3i.back);
						y_bool.Write(AP.z - 1, AP.x, true);
					}
				}

				// Check the right block.
				if ((iAllBasics as IAllBasicsRestricted).IsLocalPositionFreeToBuildIn(AP + Vector3i.right))
				{
					if (!y_bool.Read(AP.z, AP.x + 1))
					{
						searchTotalCounter++;
						positionsToBuild.Add(AP + Vector3i.right);
						y_bool.Write(AP.z, AP.x + 1, true);
					}
				}

				// Check the left block.
				if ((iAllBasics as IAllBasicsRestricted).IsLocalPositionFreeToBuildIn(AP + Vector3i.left))
				{
					if (!y_bool.Read(AP.z, AP.x - 1))
					{
						searchTotalCounter++;
						positionsToBuild.Add(AP + Vector3i.left);
						y_bool.Write(AP.z, AP.x - 1, true);
					}
				}

				// Increment the counter
				searchIteratorCounter++;
			}

			// Return the List of Positions
			AdvLogger.LogInfo("Found " + positionsToBuild.Count.ToString() + " positions");
			return positionsToBuild;
		}

		/// <summary>
		/// This is the same fill as GetContainedListForwardUp, but in the plane of fixed z, keyed
		/// by (x, y).
		/// </summary>
		public static List<Vector3i> GetContainedListRightUp(AllConstruct c, Vector3i AP)
		{
			IAllBasics iAllBasics = c.AllBasics;

			// BFS Search Data
			int searchIteratorCounter = 0;
			int searchTotalCounter = 1;

			// Our block list
			List<Vector3i> positionsToBuild = new List<Vector3i>();

			// Space checker
			IStorageTwoD<bool> y_bool = new TwoDDictionaryTwoD<bool>();

			// Seed the data
			positionsToBuild.Add(AP);
			y_bool.Write(AP.x, AP.y, true); //seed data

			while (searchIteratorCounter < searchTotalCounter)
			{
				// Grab the initial point.
				AP = positionsToBuild[searchIteratorCounter];

				// Check for basic failure.
				if (!(iAllBasics as IAllBasicsRestricted).InBounds(AP))
					return null;

				// Check the right block.
				if ((iAllBasics as IAllBasicsRestricted).IsLocalPositionFreeToBuildIn(AP + Vector3i.right))
				{
					if (!y_bool.Read(AP.x + 1, AP.y))
					{
						searchTotalCounter++;
						positionsToBuild.Add(AP + Vector3i.right);
						y_bool.Write(AP.x + 1, AP.y, true);
					}
				}

				// Check the left block.
				if ((iAllBasics as IAllBasicsRestricted).IsLocalPositionFreeToBuildIn(AP + Vector3i.left))
				{
					if (!y_bool.Read(AP.x - 1, AP.y))
					{
						searchTotalCounter++;
						positionsToBuild.Add(AP + Vector3i.left);
						y_bool.Write(AP.x - 1, AP.y, true);
					}
				}

				// Check the up block.
				if ((iAllBasics as IAllBasicsRestricted).IsLocalPositionFreeToBuildIn(AP + Vector3i.up))
				{
					if (!y_bool.Read(AP.x, AP.y + 1))
					{
						searchTotalCounter++;
						positionsToBuild.Add(AP + Vector3i.up);
						y_bool.Write(AP.x, AP.y +1, true);
					}
				}

				// Check the down block.
				if ((iAllBasics as IAllBasicsRestricted).IsLocalPositionFreeToBuildIn(AP + Vector3i.down))
				{
					if (!y_bool.Read(AP.x, AP.y - 1))
					{
						searchTotalCounter++;
						positionsToBuild.Add(AP + Vector3i.down);
						y_bool.Write(AP.x, AP.y - 1, true);
					}
				}

				// Increment the counter
				searchIteratorCounter++;
			}

			// Return the List of Positions
			AdvLogger.LogInfo("Found " + positionsToBuild.Count.ToString() + " positions");
			return positionsToBuild;
		}
	}
}
