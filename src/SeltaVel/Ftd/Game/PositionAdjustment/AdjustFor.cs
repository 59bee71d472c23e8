/*
 * Declares flags for what a reposition takes into account, the result of a reposition, and objects
 * that expose universal bounding boxes to avoid.
 */
using System;
using SeltaVel.Core.Geometry;

namespace SeltaVel.Ftd.Game.PositionAdjustment
{
    [Flags]
    public enum AdjustFor
    {
        Nothing = 0,
        WaterDepth = 1 << 0,
        LandHeight = 1 << 1
    }

    public enum RepositionState
    {
        NoChange = 0,
        Failed = 1,
        Repositioned = 2,
        /// <summary>
        /// The aliases share values, so WasAlreadyPlacedSuccessfully equals NoChange (0) and
        /// WasSuccessfullyPlaced equals Repositioned (2).
        /// </summary>
        WasAlreadyPlacedSuccessfully = NoChange,
        WasSuccessfullyPlaced = Repositioned
    }

    public interface IAvoidable
    {
        BoundingBox GetBoundingBoxUniversal();

        bool GetOrderedBoundingBoxUniversal(out BoundingBox box);
    }
}
