namespace SeltaVel.Ftd.Constructs
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using SeltaVel.Core.Help;
    using SeltaVel.Core.Maths;
    using SeltaVel.Core.Types;
    using UnityEngine;

    /// <summary>
    /// A helper class for adapting a construct to the terrain where it's placed.
    /// </summary>
    public class AdjustToTerrainHeight : IAdjustToTerrainHeight
    {
        /// <summary>
        /// Clearance above the terrain for vehicles, in the same units as block positions.
        /// </summary>
        public static readonly float ExtraHeightForVehicles = 2f;
        /// <summary>
        /// Fortresses sit higher than vehicles.
        /// </summary>
        public static readonly float ExtraHeightForFortresses = 5f;
        private readonly ILandHeights _heights;

        /// <summary>
        /// The list of positions that need removal because they are stuck inside the ground.
        /// </summary>
        public List<Vector3i> BlocksToRemove {
            get;
        } = new List<Vector3i>();

        public AdjustToTerrainHeight(ILandHeights heights)
        {
            this._heights = heights;
        }

        /// <summary>
        /// Adjusts the given base position (and for vehicles the rotation) so as to sit correctly on the terrain
        /// at the location where it is placed.
        /// </summary>
        public bool PlaceOnLand(ref Vector3 position, ref Quaternion rotation, Vector3i sizeMin, Vector3i sizeMax, enumConstructableTypes type, IEnumerable<Vector3i> localPositions, Vector3i? originBlockLocalPosition)
        {
            // Must run before any height queries, which depend on the assessed footprint.
            this._heights.AssessFoundations(position, rotation, sizeMin.x, sizeMax.x, sizeMin.z, sizeMax.z, sizeMin.y);

            switch (type)
            {
                // Structures get no extra height and may be moved up or down. With an origin
                // block, they are placed by that block and any buried blocks are marked for
                // removal.
                case enumConstructableTypes.structure:
                {
                    if (originBlockLocalPosition.HasValue)
                    {
                        return PlacementMethod1_OriginBlock(ref position, rotation, originBlockLocalPosition.Value, this._heights, localPositions);
                    }

                    return PlacementMethod2_SafePlacement(ref position, rotation, this._heights, localPositions, 0f, false);
                }
                case enumConstructableTypes.fortress:
                    return PlacementMethod2_SafePlacement(ref position, rotation, this._heights, localPositions, AdjustToTerrainHeight.ExtraHeightForFortresses, true);
                case enumConstructableTypes.vehicle:
                {
                    // The orientation changes the footprint, so the foundations are assessed again
                    // before the height is set.
                    this.FixOrientation(ref position, ref rotation, this._heights, sizeMin, sizeMax);
                    this._heights.AssessFoundations(position, rotation, sizeMin.x, sizeMax.x, sizeMin.z, sizeMax.z, sizeMin.y);
                    return PlacementMethod2_SafePlacement(ref position, rotation, this._heights, localPositions, AdjustToTerrainHeight.ExtraHeightForVehicles, true);
                }
                // Unknown construct types are left unplaced and report false.
                default:
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Lifts three bottom corners of the construct onto the terrain and tilts it to the plane
        /// through them. Nothing changes if no corner is below ground.
        /// </summary>
        private void FixOrientation(ref Vector3 position, ref Quaternion rotation, ILandHeights land, Vector3i sizeMin, Vector3i sizeMax)
        {
            Vector3i cornerAlongZ = new Vector3i(sizeMin.x, sizeMin.y, sizeMax.z);
            Vector3i sharedCorner = new Vector3i(sizeMin.x, sizeMin.y, sizeMin.z);
            Vector3i cornerAlongX = new Vector3i(sizeMax.x, sizeMin.y, sizeMin.z);
            Vector3 raisedCornerAlongZ = Transforms.LocalToGlobal(cornerAlongZ, position, rotation);
            // Only corners below ground are raised; the amounts are clamped to zero or more.
            float liftAlongZ = Math.Max(0f, land.GetHeight(cornerAlongZ) - raisedCornerAlongZ.y);
            Vector3 raisedSharedCorner = Transforms.LocalToGlobal(sharedCorner, position, rotation);
            float liftShared = Math.Max(0f, land.GetHeight(sharedCorner) - raisedSharedCorner.y);
            Vector3 raisedCornerAlongX = Transforms.LocalToGlobal(cornerAlongX, position, rotation);
            float liftAlongX = Math.Max(0f, land.GetHeight(cornerAlongX) - raisedCornerAlongX.y);
            if (liftAlongX <= 0f && liftAlongZ <= 0f && liftShared <= 0f)
            {
                return;
            }
            raisedCornerAlongZ.y += liftAlongZ;
            raisedSharedCorner.y += liftShared;
            raisedCornerAlongX.y += liftAlongX;
            // Vector along z and vector along x from the shared corner. Their cross product is the
            // new up direction.
            Vector3 edgeAlongZ = raisedCornerAlongZ - raisedSharedCorner;
            Vector3 edgeAlongX = raisedCornerAlongX - raisedSharedCorner;
            Vector3 upDirection = Vector3.Cross(edgeAlongZ, edgeAlongX);
            rotation = QuaternionExtensions.LookRotation(edgeAlongZ, upDirection);
            // Each raised corner gives back an origin estimate; the average becomes the new
            // position.
            Vector3 originFromCornerZ = Transforms.LocalToGlobal(-cornerAlongZ, raisedCornerAlongZ, rotation);
            Vector3 originFromSharedCorner = Transforms.LocalToGlobal(-sharedCorner, raisedSharedCorner, rotation);
            Vector3 originFromCornerX = Transforms.LocalToGlobal(-cornerAlongX, raisedCornerAlongX, rotation);
            position = (originFromCornerZ + originFromSharedCorner + originFromCornerX) / 3f;
        }

        /// <summary>
        /// Uses the given origin block as the reference point for placing the structure on the ground,
        /// and records every block that ends up below the terrain for removal.
        /// </summary>
        private bool PlacementMethod1_OriginBlock(ref Vector3 position, Quaternion rotation, Vector3i originBlock, ILandHeights land, IEnumerable<Vector3i> localPositions)
        {
            float height = land.GetHeight(originBlock);
            Vector3 originBlockPosition = Transforms.LocalToGlobal(originBlock, position, rotation);
            // Places the origin block's bottom face (its centre minus half a block) at the ground
            // height.
            position = new Vector3(position.x, position.y + (height - (originBlockPosition.y - 0.5f)), position.z);
            foreach (var localPosition in localPositions)
            {
                float y = Transforms.LocalToGlobal(localPosition, position, rotation).y;
                // Any block whose centre ends up below the terrain is marked for removal.
                if (land.GetHeight(localPosition) > y)
                {
                    this.BlocksToRemove.Add(localPosition);
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false if there are no blocks. Otherwise finds the smallest gap between any block and the terrain beneath it
        /// and shifts the construct vertically so that this gap becomes half a block plus the extra height. When only moving
        /// downwards is allowed and the gap is already larger than the extra height, the position is left as it is.
        /// </summary>
        private bool PlacementMethod2_SafePlacement(ref Vector3 position, Quaternion rotation, ILandHeights land, IEnumerable<Vector3i> localPositions, float extraHeight, bool downwardsOnly)
        {
            if (!localPositions.Any())
                return false;

            // The smallest clearance between a block centre and the terrain.
            // This can be negative when a block is buried.
            var smallestDifference = float.PositiveInfinity;

            foreach (var localPositionOfBlock in localPositions)
            {
                var blockPosition = Transforms.LocalToGlobal(localPositionOfBlock, position, rotation);
                var blockHeight = blockPosition.y;
                var landHeight = land.GetHeight(localPositionOfBlock);
                var differenceInHeight = blockHeight - landHeight;

                if (differenceInHeight < smallestDifference)
                {
                    smallestDifference = differenceInHeight;
                }
            }

            // Constructs already floating higher than the extra height are left where they are
            // rather than lowered.
            if (downwardsOnly && smallestDifference > extraHeight)
            {
                return true;
            }

            // For example, with a clearance of -3 and an extra height of 2, the construct rises
            // 5.5, so the lowest block sits 2.5 above the ground.
            position.y -= smallestDifference;
            position.y += 0.5f + extraHeight;
            return true;
        }
    }
}
