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
            Vector3i localPosition = new Vector3i(sizeMin.x, sizeMin.y, sizeMax.z);
            Vector3i localPosition2 = new Vector3i(sizeMin.x, sizeMin.y, sizeMin.z);
            Vector3i localPosition3 = new Vector3i(sizeMax.x, sizeMin.y, sizeMin.z);
            Vector3 vector = Transforms.LocalToGlobal(localPosition, position, rotation);
            // Only corners below ground are raised; the amounts are clamped to zero or more.
            float num = Math.Max(0f, land.GetHeight(localPosition) - vector.y);
            Vector3 vector2 = Transforms.LocalToGlobal(localPosition2, position, rotation);
            float num2 = Math.Max(0f, land.GetHeight(localPosition2) - vector2.y);
            Vector3 vector3 = Transforms.LocalToGlobal(localPosition3, position, rotation);
            float num3 = Math.Max(0f, land.GetHeight(localPosition3) - vector3.y);
            if (num3 <= 0f && num <= 0f && num2 <= 0f)
            {
                return;
            }
            vector.y += num;
            vector2.y += num2;
            vector3.y += num3;
            // Vector along z and vector along x from the shared corner. Their cross product is the
            // new up direction.
            Vector3 vector4 = vector - vector2;
            Vector3 vector5 = vector3 - vector2;
            Vector3 vector6 = Vector3.Cross(vector4, vector5);
            rotation = QuaternionExtensions.LookRotation(vector4, vector6);
            // Each raised corner gives back an origin estimate; the average becomes the new
            // position.
            Vector3 vector7 = Transforms.LocalToGlobal(-localPosition, vector, rotation);
            Vector3 vector8 = Transforms.LocalToGlobal(-localPosition2, vector2, rotation);
            Vector3 vector9 = Transforms.LocalToGlobal(-localPosition3, vector3, rotation);
            position = (vector7 + vector8 + vector9) / 3f;
        }

        /// <summary>
        /// Uses the given origin block as the reference point for placing the structure on the ground,
        /// and records every block that ends up below the terrain for removal.
        /// </summary>
        private bool PlacementMethod1_OriginBlock(ref Vector3 position, Quaternion rotation, Vector3i originBlock, ILandHeights land, IEnumerable<Vector3i> localPositions)
        {
            float height = land.GetHeight(originBlock);
            Vector3 vector = Transforms.LocalToGlobal(originBlock, position, rotation);
            // Places the origin block's bottom face (its centre minus half a block) at the ground
            // height.
            position = new Vector3(position.x, position.y + (height - (vector.y - 0.5f)), position.z);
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

            // The smallest clearance between a block centre and the terrain (despite its name).
            // This can be negative when a block is buried.
            var greatestDifference = float.PositiveInfinity;

            foreach (var localPositionOfBlock in localPositions)
            {
                var vector = Transforms.LocalToGlobal(localPositionOfBlock, position, rotation);
                var landHeight = vector.y;
                var blockHeight = land.GetHeight(localPositionOfBlock);
                var differenceInHeight = landHeight - blockHeight;

                if (differenceInHeight < greatestDifference)
                {
                    greatestDifference = differenceInHeight;
                }
            }

            // Constructs already floating higher than the extra height are left where they are
            // rather than lowered.
            if (downwardsOnly && greatestDifference > extraHeight)
            {
                return true;
            }

            // For example, with a clearance of -3 and an extra height of 2, the construct rises
            // 5.5, so the lowest block sits 2.5 above the ground.
            position.y -= greatestDifference;
            position.y += 0.5f + extraHeight;
            return true;
        }
    }
}
