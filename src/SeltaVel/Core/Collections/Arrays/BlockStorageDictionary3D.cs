/*
 * Stores a construct's blocks in a three-dimensional dictionary keyed by integer cell position,
 * and answers questions about them: whether a cell holds a live block, which blocks touch the
 * faces of a box-shaped item, and where the nearest empty cell lies. Every neighbour query goes
 * through the general ForEachNeighbour overload. It walks the one-cell shell around a rotated box
 * and hands each accessible block to a callback until one returns true; the other overloads wrap
 * that callback with attach, support or liveness tests. The explosion helpers first try the cell
 * just inside an impact point and its face neighbours, then fall back to a cell-by-cell walk back
 * along the ray.
 */
using System;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Types;
using SeltaVel.Modding.Types;
using UnityEngine;

namespace SeltaVel.Core.Collections.Arrays
{
    public class BlockStorageDictionary3D<T> : ThreeDDictionary<T>, IBlockStorage<T>, IStorage<T> where T : Block
    {
        /// <summary>
        /// Returns null both for an empty cell and for a stored block whose IsAlive is false, so
        /// callers can test one result for a usable block.
        /// </summary>
        public T ReadAlive(Vector3i LP)
        {
            T item = this.Read(LP);
            if (item != null && item.IsAlive) { return item; }
            return null;
        }

        public BlockStorageDictionary3D(int capacity) : base(capacity)
        {
        }

        public bool IsAlive(Vector3i LP)
        {
            T item = this.Read(LP);
            return item != null && item.IsAlive;
        }

        /// <summary>
        /// Same live test as the vector overload, taking separate coordinates.
        /// </summary>
        public bool IsAlive(int x, int y, int z)
        {
            T item = this.Read(x, y, z);
            return item != null && item.IsAlive;
        }

        /// <summary>
        /// Visits the neighbours of a placed block using its own position, rotation, size and
        /// support directions. A block found by the scan reaches action only if B can be reached
        /// from that side or the neighbour reports support in dir. B is tested with -dir because
        /// dir points outward from B. A rejected neighbour counts as false, so the scan goes on.
        /// </summary>
        public bool ForEachNeighbour(Block B, Func<Block, bool> action, bool checkingDisconnection = false)
        {
            return this.ForEachNeighbour(B.LocalPosition, B.LocalRotation, B.item.SizeInfo.SizePos,
                B.item.SizeInfo.SizeNeg,
                (Block neighbour, Vector3i dir) =>
                {
                    if (B.AccessibleFromArrayDirection(-dir, checkingDisconnection) ||
                        neighbour.SupportedFromArrayDirection(dir))
                    {
                        return action(neighbour);
                    }
                    else return false;
                }
                , checkingDisconnection,
                B.item.SupportDirections);
        }

        /// <summary>
        /// Scans the cells touching the six faces of a box spanning -sizeNeg to sizePos in local
        /// coordinates, one layer outside it, in the order down, up, left, right, back, forward.
        /// Each local offset is rotated by LR and added to LP to get the array cell. For a 1x1x1
        /// item both sizes are zero, so each face checks one cell, such as local (0,-1,0) below. An
        /// item with sizePos.x of 1 checks two cells on its down face. Returns true as soon as
        /// action does, and false after all faces.
        /// </summary>
        public bool ForEachNeighbour(Vector3i LP, Quaternion LR, Vector3i sizePos, Vector3i sizeNeg,
            Func<Block, Vector3i, bool> action, bool checkingDisconnection = false,
            DirectionalChoices support = null)
        {
            Vector3i position = Vector3i.zero;
            // direction is the face normal in array space. It goes to the neighbour's access test
            // and to action, so callers know which side the block lies on.
            Vector3i direction = LR * Vector3i.down;
            // When the item's support choices include this face, def skips the neighbour's own
            // access test and every occupied cell there qualifies. With no support object, nothing
            // is skipped.
            bool def = support?.Down ?? false;
            // Fixes the layer just below the box; the two loops then cover its full x-z footprint.
            position.y = -sizeNeg.y - 1;
            for (position.x = -sizeNeg.x; position.x <= sizePos.x; position.x += 1)
            {
                for (position.z = -sizeNeg.z; position.z <= sizePos.z; position.z += 1)
                {
                    Block block = this.Read(LP + (LR * position));
                    if (block != null && (def || block.AccessibleFromArrayDirection(direction, checkingDisconnection)))
                    {
                        if ((action(block, direction))) return true;
                    }
                }
            }

            // The remaining five faces repeat the same pattern, each fixing one axis one step past
            // the box and sweeping the other two.
            direction = LR * Vector3i.up;
            def = support?.Up ?? false;
            position.y = sizePos.y + 1;
            for (position.x = -sizeNeg.x; position.x <= sizePos.x; position.x += 1)
            {
                for (position.z = -sizeNeg.z; position.z <= sizePos.z; position.z += 1)
                {
                    Block block = this.Read(LP + (LR * position));
                    if (block != null && (def || block.AccessibleFromArrayDirection(direction, checkingDisconnection)))
                    {
                        if ((action(block, direction))) return true;
                    }
                }
            }

            direction = LR * Vector3i.left;
            def = support?.Left ?? false;
            position.x = -sizeNeg.x - 1;
            for (position.y = -sizeNeg.y; position.y <= sizePos.y; position.y += 1)
            {
                for (position.z = -sizeNeg.z; position.z <= sizePos.z; position.z += 1)
                {
                    Block block = this.Read(LP + (LR * position));
                    if (block != null && (def || block.AccessibleFromArrayDirection(direction, checkingDisconnection)))
                    {
                        if ((action(block, direction))) return true;
                    }
                }
            }

            direction = LR * Vector3i.right;
            def = support?.Right ?? false;
            position.x = sizePos.x + 1;
            for (position.y = -sizeNeg.y; position.y <= sizePos.y; position.y += 1)
            {
                for (position.z = -sizeNeg.z; position.z <= sizePos.z; position.z += 1)
                {
                    Block block = this.Read(LP + (LR * position));
                    if (block != null && (def || block.AccessibleFromArrayDirection(direction, checkingDisconnection)))
                    {
                        if ((action(block, direction))) return true;
                    }
                }
            }

            direction = LR * Vector3i.back;
            def = support?.Back ?? false;
            position.z = -sizeNeg.z - 1;
            for (position.x = -sizeNeg.x; position.x <= sizePos.x; position.x += 1)
            {
                for (position.y = -sizeNeg.y; position.y <= sizePos.y; position.y += 1)
                {
                    Block block = this.Read(LP + (LR * position));
                    if (block != null && (def || block.AccessibleFromArrayDirection(direction, checkingDisconnection)))
                    {
                        if ((action(block, direction))) return true;
                    }
                }
            }

            direction = LR * Vector3i.forward;
            position.z = sizePos.z + 1;
            def = support?.Forwards ?? false;
            for (position.x = -sizeNeg.x; position.x <= sizePos.x; position.x += 1)
            {
                for (position.y = -sizeNeg.y; position.y <= sizePos.y; position.y += 1)
                {
                    Block block = this.Read(LP + (LR * position));
                    if (block != null && (def || block.AccessibleFromArrayDirection(direction, checkingDisconnection)))
                    {
                        if ((action(block, direction))) return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Reports whether a live block touches an item being placed or tested at LP with rotation
        /// LR. lrInv turns the array-space face direction back into the item's own frame, so
        /// AttachDirections is checked in item terms. For example, if the item is turned so its
        /// local down faces array left, a neighbour found on the left is checked as down. A
        /// neighbour the item cannot attach to still counts if it reports support toward dir.
        /// </summary>
        public bool AnyNeighbourAlive(Vector3i LP, Quaternion LR, ItemDefinition item,
            bool checkingDisconnection = false)
        {
            Quaternion lrInv = LR.Inverse();
            return this.ForEachNeighbour(LP, LR, item.SizeInfo.SizePos, item.SizeInfo.SizeNeg,
                (Block B, Vector3i dir) =>
                {
                    if (B.IsAlive)
                    {
                        if ((item.AttachDirections.Check(lrInv * dir)) || B.SupportedFromArrayDirection(dir))
                        {
                            return true;
                        }
                    }

                    return false;
                }, checkingDisconnection, item.SupportDirections);
        }

        /// <summary>
        /// Same test as the overload above, but a qualifying live neighbour ends the scan only when
        /// action also returns true, which lets the caller add its own condition.
        /// </summary>
        public bool AnyNeighbourAlive(Vector3i LP, Quaternion LR, ItemDefinition item, Func<Block, bool> action,
            bool checkingDisconnection = false)
        {
            Quaternion lrInv = LR.Inverse();
            return this.ForEachNeighbour(LP, LR, item.SizeInfo.SizePos, item.SizeInfo.SizeNeg,
                (Block B, Vector3i dir) =>
                {
                    if (B.IsAlive)
                    {
                        if ((item.AttachDirections.Check(lrInv * dir)) || B.SupportedFromArrayDirection(dir))
                        {
                            if (action(B)) return true;
                        }
                    }

                    return false;
                }, checkingDisconnection, item.SupportDirections);
        }

        /// <summary>
        /// Goes through the placed-block overload, so its access and support filter applies before
        /// the live check.
        /// </summary>
        public bool AnyNeighbourAlive(Block block, bool checkingDisconnection = false)
        {
            return
                ForEachNeighbour(block, B => B.IsAlive, checkingDisconnection);
        }

        #region FindEmptyCell

// find an empty cell at expected point of explosion impact (points are found on the constructable collider)
        public Vector3i FindEmptyCellForExplosion(Vector3 constructLocal, Vector3 rayLocalDirection, Vector3 impactLocalNormal)
        {
            // Step a bit inside the explosion impact point, but not too far, for example (-0.1, -0.1, -0.1) in construct ccordinates
            // The expected cell is closest to the exact position of the explosion impact, but is at least one standoff distance away
            // inside the construct.
            Vector3i initialCell = (Vector3i) (constructLocal - 0.1f * rayLocalDirection);
            // A cell with no live block is taken at once, which covers an impact point that lies
            // on the outer surface.
            if (!ReadAlive(initialCell))
            {
                return initialCell;
            }
            else
            {
                Vector3i candidate;
                // The initial cell is occupied, so try one step along each nonzero normal
                // component in y, z, x order and return the first free cell. A normal of (0, 0.7,
                // -0.7) tries the cell at +1 y, then the cell at -1 z, and skips x.
                if (impactLocalNormal.y != 0)
                {
                    // The ray likely hit the top or the bottom face
                    candidate = new Vector3i(initialCell.x, initialCell.y + (impactLocalNormal.y < 0 ? -1 : 1), initialCell.z);
                    if (!ReadAlive(candidate))
                    {
                        return candidate;
                    }
                }

                if (impactLocalNormal.z != 0)
                {
                    // The ray likely hit the front or the back face
                    candidate = new Vector3i(initialCell.x, initialCell.y, initialCell.z + (impactLocalNormal.z < 0 ? -1 : 1));
                    if (!ReadAlive(candidate))
                    {
                        return candidate;
                    }
                }

                if (impactLocalNormal.x != 0)
                {
                    // The ray likely hit the left or the right face
                    candidate = new Vector3i(initialCell.x + (impactLocalNormal.x < 0 ? -1 : 1), initialCell.y, initialCell.z);
                    if (!ReadAlive(candidate))
                    {
                        return candidate;
                    }
                }

                // If the construct has a shape or a cavity that was impacted by zero angle or the like,
                // we are likely to get here, because the construct collider is not reliable.
                // Trace back towards the ray direction to find an empty cell
                return FindEmptyCellInDirection(initialCell, -rayLocalDirection);
            }
        }

// find an empty cell by tracing back from an occupied cell in the direction provided
        public Vector3i FindEmptyCellInDirection(Vector3i occupiedPosition, Vector3 direction)
        {
            // A zero direction cannot be traced, so the start cell, which may still be occupied,
            // is returned unchanged.
            if (direction == Vector3.zero)
            {
                return occupiedPosition;
            }
            else
            {
                // The Amanatides & Woo algorithm (1987)
                Vector3 pos = (Vector3) occupiedPosition;
                // ax, ay and az track the current cell, while pos tracks the exact point reached
                // along the line, starting at the cell's integer coordinates.
                int ax = occupiedPosition.x;
                int ay = occupiedPosition.y;
                int az = occupiedPosition.z;
                // A zero component gets sign -1 and a t of positive infinity below, so that axis
                // is never stepped.
                int signX = direction.x > 0 ? 1 : -1;
                int signY = direction.y > 0 ? 1 : -1;
                int signZ = direction.z > 0 ? 1 : -1;
                // Ends only on finding a non-live cell; if two t values tie as the smallest, the
                // first of them in x, y, z order is stepped.
                while (true)
                {
                    int nextX = ax + signX;
                    int nextY = ay + signY;
                    int nextZ = az + signZ;
                    // Each t is how many multiples of direction the point must move to reach the
                    // next integer boundary on that axis; the smallest t decides which axis is
                    // crossed first. From (0,0,0) with direction (1,0.5,0), tX is 1 and tY is 2,
                    // so the first step enters cell (1,0,0) and pos moves to (1,0.5,0).
                    float tX = direction.x != 0 ? (nextX - pos.x) / direction.x : float.PositiveInfinity;
                    float tY = direction.y != 0 ? (nextY - pos.y) / direction.y : float.PositiveInfinity;
                    float tZ = direction.z != 0 ? (nextZ - pos.z) / direction.z : float.PositiveInfinity;
                    if (tX <= tY && tX <= tZ)
                    {
                        ax += signX;
                        Vector3i nextCandidate = new Vector3i(ax, ay, az);
                        // Only the cell just entered is tested. If it is live, pos advances to the
                        // crossed boundary so the next t values are measured from there.
                        if (!ReadAlive(nextCandidate))
                        {
                            // This one is the empty cell we are looking for
                            return nextCandidate;
                        }
                        else
                        {
                            pos += tX * direction;
                        }
                    }
                    else if (tY <= tX && tY <= tZ)
                    {
                        ay += signY;
                        Vector3i nextCandidate = new Vector3i(ax, ay, az);
                        if (!ReadAlive(new Vector3i(ax, ay, az)))
                        {
                            // This one is the empty cell we are looking for
                            return nextCandidate;
                        }
                        else
                        {
                            pos += tY * direction;
                        }
                    }
                    else if (tZ <= tX && tZ <= tY)
                    {
                        az += signZ;
                        Vector3i nextCandidate = new Vector3i(ax, ay, az);
                        if (!ReadAlive(new Vector3i(ax, ay, az)))
                        {
                            // This one is the empty cell we are looking for
                            return nextCandidate;
                        }
                        else
                        {
                            pos += tZ * direction;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
