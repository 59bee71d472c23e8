/*
 * Picks a replacement mesh, offset and rotation for a wood block from the Prox values recorded
 * around it. Do calls L.Populate3dPlusExtras on the block and then DoWood. DoWood casts the block
 * to WoodBlock, destroys its carried objects, asks GetShape for an enumBlockPositions value and
 * applies the matching mesh through B.ChunkStuff. GetShape tries an ordered list of neighbour
 * patterns and returns the first that matches, or none, which maps to the plain wood block mesh.
 * The helper predicates test groups of positions read through L's indexer (offsets -1..1) or
 * L.loc3d (indices 0..2), and every method here reads that shared L state.
 */
using UnityEngine;


namespace SeltaVel.Ftd.Constructs.Modules.All.MeshChoice
{
    /// <summary>
    /// Declares no state of its own beyond meshJitter; L, which every rule reads, is not declared
    /// here and so comes from the base class.
    /// </summary>
    public class MeshChoiceBlock_Wood : MeshChoiceBlock
    {
        /// <summary>
        /// Half-width of the random offset range used by the end, corner and wall-middle cases, so
        /// each jittered axis lands in [-0.01, 0.01].
        /// </summary>
        private readonly float meshJitter = 0.01f;


        /// <summary>
        /// Entry point for a block. The populate call must come first, because every rule in
        /// GetShape reads L and would otherwise see whatever L held before this call.
        /// </summary>
        public override void Do(Block B)
        {
            L.Populate3dPlusExtras(B);
            DoWood(B);
        }


        /// <summary>
        /// Rules are tested top to bottom and the first that holds returns, so an earlier rule
        /// shadows any later one that would also match. The second index is the one the helpers
        /// call level or upDown, and the third is the one they call forwardsBackwards. When nothing
        /// matches the result is none.
        /// </summary>
        public enumBlockPositions GetShape(WoodBlock B)
        {
            // CHECK CENTER BLOCK
            if (L[0, -1, 0] == Prox.Different && L[0, 1, 0] != Prox.Same)
            {
                // Together with the outer test, which requires a Different cell below and no Same
                // cell above, all three cells at third index 1 in the centre column must be Same.
                if (L[0, -1, 1] == Prox.Same &&
                    L[0, 0, 1] == Prox.Same &&
                    L[0, 1, 1] == Prox.Same)
                {
                    // In both the level below and the level above, of the nine cells only
                    // [0,level,1] may be Same. Any other Same cell on those levels rules out the
                    // attachment.
                    if (GivenLevelOnlyInfront(-1, Prox.Same) &&
                        GivenLevelOnlyInfront(1, Prox.Same))
                    {
                        return enumBlockPositions.lateralPostAttachment_AF;
                    }
                }
            }


            // Both neighbours along the third index are Same. If the ring test below fails, the
            // block can still reach the vertical wall rule near the end, which tests the same
            // pair.
            if (L[0, 0, -1] == Prox.Same &&
                L[0, 0, 1] == Prox.Same)
            {
                // No Same cell in the eight-cell ring around the axis at slices 1, 0 and -1, so
                // the run along the third index stands alone. For example, a Same at L[1,1,0]
                // sends the block on to later rules.
                if (NoneABPS8(Prox.Same, 1) &&
                    NoneABPS8(Prox.Same, 0) &&
                    NoneABPS8(Prox.Same, -1))
                {
                    return enumBlockPositions.lateralPostMidsection_AF_FA;
                }
            }


            // A Same cell below and an Empty one above make a post top. The next rule differs only
            // in requiring Different above, which picks the flat-topped mesh instead.
            if (L[0, -1, 0] == Prox.Same &&
                L[0, 1, 0] == Prox.Empty)
            {
                // All four side neighbours at level 0 must be Empty, and no cell in the level
                // above may be Same. That level includes the cell directly above, which the outer
                // test already requires to be Empty.
                if (AllPSFA(Prox.Empty) &&
                    NoneHorizontalLevel(Prox.Same, 1))
                {
                    return enumBlockPositions.verticalPostTop_All;
                }
            }


            if (L[0, -1, 0] == Prox.Same &&
                L[0, 1, 0] == Prox.Different)
            {
                if (AllPSFA(Prox.Empty) &&
                    NoneHorizontalLevel(Prox.Same, 1))
                {
                    return enumBlockPositions.verticalPostTopFlat_All;
                }
            }
            

            // A Same neighbour at third index -1 and an Empty one at +1 make an end facing +1. The
            // following rule mirrors this with the two cells swapped.
            if (L[0, 0, -1] == Prox.Same &&
                L[0, 0, 1] == Prox.Empty)
            {
                // The ring around the axis must be entirely Empty, not just free of Same, in slice
                // 0 and in the slice holding the neighbour, so a Different cell there defeats the
                // rule.
                if (AllABPS8(Prox.Empty, 0) &&
                    AllABPS8(Prox.Empty, -1))
                {
                    return enumBlockPositions.lateralPostEnd_AF;
                }
            }


            if (L[0, 0, 1] == Prox.Same &&
                L[0, 0, -1] == Prox.Empty)
            {
                // Mirror of the previous end check: the ring must be all Empty in slice 0 and in
                // slice 1, where the Same neighbour sits.
                if (AllABPS8(Prox.Empty, 0) &&
                    AllABPS8(Prox.Empty, 1))
                {
                    return enumBlockPositions.lateralPostEnd_FA;
                }
            }

            // Registers base layer. Check y == 1
            if (L[0, -1, 0] == Prox.Different &&
                L[0, 1, 0] == Prox.Same && 
                B.LocalPosition.y == 1)
            {
                // No Same among the four side neighbours at level 0, so a block that starts a
                // sideways run is not given a base.
                if (NonePSFA(Prox.Same, 0))
                {
                    return enumBlockPositions.verticalPostBase_All;
                }
            }


            // A second route to a post base. No cell in the level below may be Empty, so all nine
            // must be Same or Different. This route does not test LocalPosition or the cell above.
            if (NoneHorizontalLevel(Prox.Empty, -1))
            {
                if (NonePSFA(Prox.Same, 0))
                {
                    return enumBlockPositions.verticalPostBase_All;
                }
            }



            // The rows above and below along the third index are all Same, while both level-0
            // neighbours along that index are not Same, which leaves an opening on each side.
            if (L[0, -1, -1] == Prox.Same && L[0, -1, 0] == Prox.Same && L[0, -1, 1] == Prox.Same && L[0, 1, -1] == Prox.Same && L[0, 1, 0] == Prox.Same && L[0, 1, 1] == Prox.Same && L[0, 0, -1] != Prox.Same && L[0, 0, 1] != Prox.Same)
            {
                // The four diagonal cells at level 0 must also be non-Same, so the opening is not
                // bridged.
                if (L[-1, 0, 1] != Prox.Same && L[1, 0, 1] != Prox.Same && L[-1, 0, -1] != Prox.Same && L[1, 0, -1] != Prox.Same)
                {
                    // Fails when both L[-1,-1,0] and L[1,-1,0] are Same, letting the block fall
                    // through to later rules.
                    if (LessTwoPSBelow_2())
                        return enumBlockPositions.doubleWindow_PS_SP;
                }
            }

            // Indexed through loc3d (0..2). Cells [1,0,1] and [1,2,1] must be Same, and at third
            // index 2 there must be a non-Same cell at [1,1,2] between Same cells at [1,0,2] and
            // [1,2,2].
            if (L.loc3d[1, 0, 1] == Prox.Same && L.loc3d[1, 0, 2] == Prox.Same && L.loc3d[1, 1, 2] != Prox.Same && L.loc3d[1, 2, 2] == Prox.Same && L.loc3d[1, 2, 1] == Prox.Same)
            {
                // The cells beside that gap along the first index must not be Same either.
                if (L.loc3d[0, 1, 2] != Prox.Same && L.loc3d[2, 1, 2] != Prox.Same)
                {
                    if (LessTwoPSBelow_2())
                        return enumBlockPositions.windowRHS_PS_SP;
                }
            }
            // Same pattern as the right-hand window but at third index 0 instead of 2. Both window
            // rules share the LessTwoPSBelow_2 condition.
            if (L.loc3d[1, 0, 1] == Prox.Same && L.loc3d[1, 0, 0] == Prox.Same && L.loc3d[1, 1, 0] != Prox.Same && L.loc3d[1, 2, 0] == Prox.Same && L.loc3d[1, 2, 1] == Prox.Same)
            {
                if (L.loc3d[0, 1, 0] != Prox.Same && L.loc3d[2, 1, 0] != Prox.Same)
                {
                    if (LessTwoPSBelow_2())
                        return enumBlockPositions.windowLHS_PS_SP;
                }
            }


            // Same cells above and below make a post midsection, unless the block has sideways
            // extensions, as decided by LessTwoLateralExtension_2.
            if (L[0, 1, 0] == Prox.Same && L[0, -1, 0] == Prox.Same)
            {
                if (LessTwoLateralExtension_2())
                {
                    return enumBlockPositions.verticalPostMidsection_All;
                }
            }


            // In the middle slice, [2,0,1] and [0,2,1] are Same, [2,2,1] is Different, [2,1,1] is
            // Empty and [1,2,1] is not Same.
            if (L.loc3d[2, 0, 1] == Prox.Same && L.loc3d[0, 2, 1] == Prox.Same && L.loc3d[1, 2, 1] != Prox.Same && L.loc3d[2, 2, 1] == Prox.Different && L.loc3d[2, 1, 1] == Prox.Empty)
            {
                // Both outer slices, 0 and 2, must hold the same diagonal of Same cells at [2,0],
                // [1,1] and [0,2].
                if (L.loc3d[2, 0, 0] == Prox.Same && L.loc3d[1, 1, 0] == Prox.Same && L.loc3d[0, 2, 0] == Prox.Same && L.loc3d[2, 0, 2] == Prox.Same && L.loc3d[1, 1, 2] == Prox.Same && L.loc3d[0, 2, 2] == Prox.Same)
                {
                    return enumBlockPositions.insideStep_PS;
                }
            }


            // Mirror of the inside step above, using the opposite diagonal [0,0], [1,1], [2,2] and
            // swapped first indices in the middle slice.
            if (L.loc3d[0, 0, 1] == Prox.Same && L.loc3d[2, 2, 1] == Prox.Same && L.loc3d[1, 2, 1] != Prox.Same && L.loc3d[0, 2, 1] == Prox.Different && L.loc3d[0, 1, 1] == Prox.Empty)
            {
                if (L.loc3d[0, 0, 0] == Prox.Same && L.loc3d[1, 1, 0] == Prox.Same && L.loc3d[2, 2, 0] == Prox.Same && L.loc3d[0, 0, 2] == Prox.Same && L.loc3d[1, 1, 2] == Prox.Same && L.loc3d[2, 2, 2] == Prox.Same)
                {
                    return enumBlockPositions.insideStep_SP;
                }
            }


            // Only the first matching branch of this if/else chain applies. The keel test needs
            // Same at [2,2,1] and [0,2,1], Different at [2,1,1] and Empty at [0,1,1].
            if (L.loc3d[2, 2, 1] == Prox.Same && L.loc3d[0, 2, 1] == Prox.Same && L.loc3d[2, 1, 1] == Prox.Different && L.loc3d[0, 1, 1] == Prox.Empty)
            {
                return enumBlockPositions.keel_AF_FA;
            }
            else if (L.loc3d[2, 0, 1] != Prox.Different && L.loc3d[0, 2, 1] == Prox.Same && L.loc3d[1, 0, 1] == Prox.Different && L.loc3d[0, 0, 1] == Prox.Different && L.loc3d[0, 1, 1] == Prox.Empty)
            {
                // Reached when [2,0,1] is not Different, [0,2,1] is Same, [1,0,1] and [0,0,1] are
                // Different and [0,1,1] is Empty.
                return enumBlockPositions.outsideStep_PS;
            }
            else if (L.loc3d[0, 0, 1] != Prox.Different && L.loc3d[2, 2, 1] == Prox.Same && L.loc3d[1, 0, 1] == Prox.Different && L.loc3d[2, 0, 1] == Prox.Different && L.loc3d[2, 1, 1] == Prox.Empty)
            {
                return enumBlockPositions.outsideStep_SP;
            }

            // Rear ends and corners
            if (OnePS_2() && L.loc3d[1, 1, 2] == Prox.Same && L.loc3d[1, 1, 0] == Prox.Different && L.F != Prox.Different)
            {
                // The corner branch runs before the end stop with the same loc3d and L.F tests, so
                // rearEndStop_SP receives only blocks where zero or two of L[-1,0,0] and L[1,0,0]
                // are Same.
                return enumBlockPositions.rearCorner_PS;
            }
            else if (L.loc3d[1, 1, 2] == Prox.Same && L.loc3d[1, 1, 0] == Prox.Different && L.F != Prox.Different)
            {
                return enumBlockPositions.rearEndStop_SP;
            }
            
            // Forward ends and corners
            else if (OnePS_2() && L.loc3d[1, 1, 0] == Prox.Same && L.loc3d[1, 1, 2] == Prox.Different && L.B != Prox.Different)
            {
                // Forward mirror of the rear pair, with the loc3d third indices 0 and 2 swapped
                // and L.B in place of L.F. As before, the corner branch takes the cases where
                // exactly one of L[-1,0,0] and L[1,0,0] is Same.
                return enumBlockPositions.forwardCorner_PS;
            }
            else if (L.loc3d[1, 1, 0] == Prox.Same && L.loc3d[1, 1, 2] == Prox.Different && L.B != Prox.Different)
            {
                return enumBlockPositions.forwardEndStop_SP;
            }

            // Vertical walls. Trying to connect to be continuous surfaces
            else if (L[0, 0, -1] == Prox.Same && L[0, 0, 1] == Prox.Same)
            {
                // A wall running along the third index becomes a plug when L.F is Empty and a
                // middle piece for any other L.F value.
                if (L.F == Prox.Empty)
                    return enumBlockPositions.verticalWallPlug_AF_FA;
                else
                    return enumBlockPositions.verticalWallMiddle_AF_FA;
            }
            else if (L[-1, 0, 0] == Prox.Same && L[1, 0, 0] == Prox.Same)
            {
                // Checked only when the third-index pair failed, so a cell with Same on both axes
                // gets the AF_FA wall.
                return enumBlockPositions.verticalWallMiddle_PS_SP;
            }



            // Fallback that DoWood maps to the plain wood block mesh at zero offset with no
            // rotation.
            return enumBlockPositions.none;
        }



        /// <summary>
        /// Applies the chosen shape. Every ChunkStuff call here passes false as its last argument,
        /// and an enum value with no case leaves the switch without any call.
        /// </summary>
        public void DoWood(Block b)
        {
            // Direct cast, so passing a Block that is not a WoodBlock throws InvalidCastException
            // before anything is changed.
            WoodBlock B = (WoodBlock) b;
            // Runs before the shape is chosen and whatever the result, so the carried objects are
            // handled even when the block falls back to the plain mesh.
            RemoveChildrenDetail(B);
            enumBlockPositions enumBlockPosition = GetShape(B);
            float jitter = meshJitter;

            

            // Each case sets a mesh and then an offset and rotation. Cases that share a mesh
            // differ only in their rotation.
            switch (enumBlockPosition)
            {
                case enumBlockPositions.none:
                    // The none result restores the default block mesh and clears any earlier
                    // offset or rotation.
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodBlock.Get(), false);
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(Vector3.zero, Quaternion.identity, false);
                    break;
                case enumBlockPositions.verticalPostMidsection_All:
                    // The vertical midsection and the lateral midsection below share the cylinder
                    // mesh and differ only in rotation.
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodCylinder.Get(), false);
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(Vector3.zero, Quaternion.identity, false);
                    break;
                case enumBlockPositions.lateralPostMidsection_AF_FA:
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodCylinder.Get(), false);
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(Vector3.zero, Quaternion.Euler(0f, 90f, 90f), false);
                    break;
                case enumBlockPositions.verticalPostTop_All:
                    // A Same cell below with an Empty cell above gets the topped cylinder. The
                    // next case, reached when the cell above is Different, gets the flat-topped
                    // one.
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodCylinderTopped.Get(), false);
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(Vector3.zero, Quaternion.identity, false);
                    break;
                case enumBlockPositions.verticalPostTopFlat_All:
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodCylinderToppedFlat.Get(), false);
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(Vector3.zero, Quaternion.identity, false);
                    break;
                case enumBlockPositions.lateralPostEnd_FA:
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodCylinderTopped.Get(), false);
                    // Both lateral post ends reuse the topped cylinder, with different rotations:
                    // Euler(0,90,-90) here and Euler(90,0,0) for the AF end.
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(Vector3.zero, Quaternion.Euler(0f, 90f, -90f), false);
                    break;
                case enumBlockPositions.lateralPostEnd_AF:
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodCylinderTopped.Get(), false);
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(Vector3.zero, Quaternion.Euler(90f, 0f, 0f), false);
                    break;
                case enumBlockPositions.lateralPostAttachment_AF:
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodBoomConnector.Get(), false);
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(Vector3.zero, Quaternion.identity, false);
                    break;
                case enumBlockPositions.verticalPostBase_All:
                    // Both base rules in GetShape lead here.
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodCylinderBase.Get(), false);
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(Vector3.zero, Quaternion.identity, false);
                    break;


                // Windows and wall holes 
                case enumBlockPositions.doubleWindow_PS_SP:
                    // All three window meshes use the same 90° yaw.
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodDoubleWindow.Get(), false);
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(Vector3.zero, Quaternion.Euler(0f, 90f, 0f), false);
                    break;
                case enumBlockPositions.windowRHS_PS_SP:
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodWindowRight.Get(), false);
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(Vector3.zero, Quaternion.Euler(0f, 90f, 0f), false);
                    break;
                case enumBlockPositions.windowLHS_PS_SP:
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodWindowLeft.Get(), false);
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(Vector3.zero, Quaternion.Euler(0f, 90f, 0f), false);
                    break;
                case enumBlockPositions.insideStep_PS:
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodInsideStep.Get(), false);
                    // The PS and SP variants of the inside step, outside slope and rim share one
                    // mesh each and differ only in the sign of the 90° yaw.
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(Vector3.zero, Quaternion.Euler(0f, -90f, 0f), false);
                    break;
                case enumBlockPositions.insideStep_SP:
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodInsideStep.Get(), false);
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(Vector3.zero, Quaternion.Euler(0f, 90f, 0f), false);
                    break;
                case enumBlockPositions.outsideStep_PS:
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodOutsideSlope.Get(), false);
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(Vector3.zero, Quaternion.Euler(0f, -90f, 0f), false);
                    break;
                case enumBlockPositions.outsideStep_SP:
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodOutsideSlope.Get(), false);
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(Vector3.zero, Quaternion.Euler(0f, 90f, 0f), false);
                    break;
                case enumBlockPositions.topLedge_PS:
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodRim.Get(), false);
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(Vector3.zero, Quaternion.Euler(0f, -90f, 0f), false);
                    break;
                case enumBlockPositions.topLedge_SP:
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodRim.Get(), false);
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(Vector3.zero, Quaternion.Euler(0f, 90f, 0f), false);
                    break;


                // Ends and corners
                case enumBlockPositions.rearCorner_PS:
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodFACorner.Get(), false);
                    // Each axis gets its own Random.Range draw in [-0.01, 0.01], for example
                    // (0.004, -0.009, 0.001), so a rebuild can place the mesh slightly differently
                    // each time.
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(new Vector3(Random.Range(-jitter, jitter), Random.Range(-jitter, jitter), Random.Range(-jitter, jitter)), Quaternion.identity, false);
                    break;
                case enumBlockPositions.rearCorner_SP:
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodFACorner.Get(), false);
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(new Vector3(Random.Range(-jitter, jitter), Random.Range(-jitter, jitter), Random.Range(-jitter, jitter)), Quaternion.identity, false);
                    break;
                case enumBlockPositions.forwardCorner_PS:
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodFACorner.Get(), false);
                    // The forward corner and end-stop cases add a 180° yaw over the rear versions.
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(new Vector3(Random.Range(-jitter, jitter), Random.Range(-jitter, jitter), Random.Range(-jitter, jitter)), Quaternion.Euler(0f, 180f, 0f), false);
                    break;
                case enumBlockPositions.forwardCorner_SP:
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodFACorner.Get(), false);
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(new Vector3(Random.Range(-jitter, jitter), Random.Range(-jitter, jitter), Random.Range(-jitter, jitter)), Quaternion.Euler(0f, 180f, 0f), false);
                    break;
                case enumBlockPositions.rearEndStop_PS:
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodEndStop.Get(), false);
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(new Vector3(Random.Range(-jitter, jitter), Random.Range(-jitter, jitter), Random.Range(-jitter, jitter)), Quaternion.identity, false);
                    break;
                case enumBlockPositions.rearEndStop_SP:
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodEndStop.Get(), false);
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(new Vector3(Random.Range(-jitter, jitter), Random.Range(-jitter, jitter), Random.Range(-jitter, jitter)), Quaternion.identity, false);
                    break;
                case enumBlockPositions.forwardEndStop_PS:
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodEndStop.Get(), false);
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(new Vector3(Random.Range(-jitter, jitter), Random.Range(-jitter, jitter), Random.Range(-jitter, jitter)), Quaternion.Euler(0f, 180f, 0f), false);
                    break;
                case enumBlockPositions.forwardEndStop_SP:
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodEndStop.Get(), false);
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(new Vector3(Random.Range(-jitter, jitter), Random.Range(-jitter, jitter), Random.Range(-jitter, jitter)), Quaternion.Euler(0f, 180f, 0f), false);
                    break;
                case enumBlockPositions.verticalWallMiddle_AF_FA:
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodFAMiddle.Get(), false);
                    // Jitters only the first two axes and keeps the third at 0, for example
                    // (0.007, -0.002, 0).
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(new Vector3(Random.Range(-jitter, jitter),Random.Range(-jitter, jitter), 0f), Quaternion.identity, false);
                    break;
                case enumBlockPositions.verticalWallMiddle_PS_SP:
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodPSMiddle.Get(), false);
                    // The reverse of the AF_FA middle: only the third axis is jittered, for
                    // example (0, 0, -0.006).
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(new Vector3(0f, 0f, Random.Range(-jitter, jitter)), Quaternion.identity, false);
                    break;
                case enumBlockPositions.openingTop_PS_SP:
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(Vector3.zero, Quaternion.identity, false);
                    break;


                // Boat type stuff
                case enumBlockPositions.keel_AF_FA:
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodKeel.Get(), false);
                    // The keel uses the same 90° yaw as the windows.
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(Vector3.zero, Quaternion.Euler(0f, 90f, 0f), false);
                    break;
                case enumBlockPositions.verticalWallPlug_AF_FA:
                    B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWoodPlug.Get(), false);
                    B.ChunkStuff.SetMeshLocalOffsetAndWorldRotation(Vector3.zero, Quaternion.identity, false);
                    break;
            }
        }

        /// <summary>
        /// Each carried object is checked for null on its own, so a block carrying only CarriedTwo
        /// still has that one destroyed.
        /// </summary>
        public void RemoveChildrenDetail(WoodBlock B)
        {
            if (B.CarriedOne != null)
            {
                B.CarriedOne.Destroy();
            }
            if (B.CarriedTwo != null)
            {
                B.CarriedTwo.Destroy();
            }
        }

        // Helper methods below
        public bool NoneLowerLevel8()
        {
            // Requires all eight loc3d cells with second index 0 other than [1,0,1] to be Empty.
            // The centre cell of that level is not tested.
            return L.loc3d[0, 0, 0] == Prox.Empty &&
                   L.loc3d[0, 0, 1] == Prox.Empty &&
                   L.loc3d[0, 0, 2] == Prox.Empty &&
                   L.loc3d[1, 0, 0] == Prox.Empty &&
                   L.loc3d[1, 0, 2] == Prox.Empty &&
                   L.loc3d[2, 0, 0] == Prox.Empty &&
                   L.loc3d[2, 0, 1] == Prox.Empty &&
                   L.loc3d[2, 0, 2] == Prox.Empty;
        }


        /// <summary>
        /// True when none of the eight cells around [0,0,forwardsBackwards] in that slice equals
        /// type; the centre cell is not tested. For example, NoneABPS8(Same, 1) is false if
        /// L[1,1,1] is Same.
        /// </summary>
        private bool NoneABPS8(Prox type, int forwardsBackwards)
        {
            return L[-1, -1, forwardsBackwards] != type &&
                   L[-1, 0, forwardsBackwards] != type &&
                   L[-1, 1, forwardsBackwards] != type &&
                   L[0, -1, forwardsBackwards] != type &&
                   L[0, 1, forwardsBackwards] != type &&
                   L[1, -1, forwardsBackwards] != type &&
                   L[1, 0, forwardsBackwards] != type &&
                   L[1, 1, forwardsBackwards] != type;
        }

        /// <summary>
        /// Requires the four loc3d cells edge-adjacent to [1,1,1] in the middle slice to be Empty.
        /// </summary>
        public bool NoneABPS_1()
        {
            return L.loc3d[1, 2, 1] == Prox.Empty &&
                   L.loc3d[1, 0, 1] == Prox.Empty &&
                   L.loc3d[0, 1, 1] == Prox.Empty &&
                   L.loc3d[2, 1, 1] == Prox.Empty;
        }


        /// <summary>
        /// Stricter than NoneABPS8: all eight ring cells must equal type. With Empty, a single Same
        /// or Different cell makes it false.
        /// </summary>
        public bool AllABPS8(Prox type, int forwardsBackwards)
        {
            return L[0, 1, forwardsBackwards] == type &&
                   L[0, -1, forwardsBackwards] == type &&
                   L[-1, 0, forwardsBackwards] == type &&
                   L[1, 0, forwardsBackwards] == type &&
                   L[-1, -1, forwardsBackwards] == type &&
                   L[-1, 1, forwardsBackwards] == type &&
                   L[1, 1, forwardsBackwards] == type &&
                   L[1, -1, forwardsBackwards] == type;
        }

        public bool AllPSFA(Prox type)
        {
            // All four side neighbours at level 0 must equal type. Above and below are not
            // checked.
            return L[-1, 0, 0] == type &&
                   L[1, 0, 0] == type &&
                   L[0, 0, -1] == type &&
                   L[0, 0, 1] == type;
        }

        public bool NonePSFA(Prox type, int upDown)
        {
            // None of the four side neighbours at the given level may equal type.
            return L[-1, upDown, 0] != type &&
                   L[1, upDown, 0] != type &&
                   L[0, upDown, -1] != type &&
                   L[0, upDown, 1] != type;
        }

        /// <summary>
        /// True when at most one side neighbour at level 0 is Same and that neighbour has no Same
        /// cell under it. For example, if only L[1,0,0] is Same it returns true, unless L[1,-1,0]
        /// is also Same.
        /// </summary>
        public bool LessTwoLateralExtension_2()
        {


            // Counts Same side neighbours at level 0. A count of two or more skips straight to the
            // final false.
            if ((L[-1, 0, 0] == Prox.Same ? 1 : 0) + 
                (L[1, 0, 0] == Prox.Same ? 1 : 0) +
                (L[0, 0, -1] == Prox.Same ? 1 : 0) +
                (L[0, 0, 1] == Prox.Same ? 1 : 0) <= 1)
            {
                // With a count of at most one, no more than one of these branches can match, so
                // their order does not change the result.
                if (L[-1, 0, 0] == Prox.Same)
                {
                    if (L[-1, -1, 0] == Prox.Same)
                    {
                        return false;
                    }

                    return true;
                }

                else if (L[1, 0, 0] == Prox.Same)
                {
                    if (L[1, -1, 0] == Prox.Same)
                    {
                        return false;
                    }

                    return true;
                }
                else if (L[0, 0, -1] == Prox.Same)
                {
                    if (L[0, -1, -1] == Prox.Same)
                    {
                        return false;
                    }

                    return true;
                }
                else if (L[0, 0, 1] == Prox.Same )
                {
                    if (L[0, -1, 1] == Prox.Same)
                    {
                        return false;
                    }

                    return true;
                }
                else
                    return true;
            }
            return false;
        }

        public bool NoneUpperLevel_1()
        {
            // All nine loc3d cells with second index 2 must be Empty, including [1,2,1].
            return L.loc3d[0, 2, 0] == Prox.Empty &&
                   L.loc3d[0, 2, 1] == Prox.Empty &&
                   L.loc3d[0, 2, 2] == Prox.Empty &&
                   L.loc3d[1, 2, 0] == Prox.Empty &&
                   L.loc3d[1, 2, 1] == Prox.Empty &&
                   L.loc3d[1, 2, 2] == Prox.Empty &&
                   L.loc3d[2, 2, 0] == Prox.Empty &&
                   L.loc3d[2, 2, 1] == Prox.Empty &&
                   L.loc3d[2, 2, 2] == Prox.Empty;
        }

        private bool NoneHorizontalLevel(Prox type, int level)
        {
            // True when none of the nine cells at that level, including [0,level,0], equals type.
            return L[-1, level, -1] != type &&
                   L[-1, level, 0] != type &&
                   L[-1, level, 1] != type &&
                   L[0, level, -1] != type &&
                   L[0, level, 0] != type &&
                   L[0, level, 1] != type &&
                   L[1, level, -1] != type &&
                   L[1, level, 0] != type &&
                   L[1, level, 1] != type;
        }

        private bool AllHorizontalLevel(Prox type, int level)
        {
            // True when every one of the nine cells at that level equals type.
            return L[-1, level, -1] == type &&
                   L[-1, level, 0] == type &&
                   L[-1, level, 1] == type &&
                   L[0, level, -1] == type &&
                   L[0, level, 0] == type &&
                   L[0, level, 1] == type &&
                   L[1, level, -1] == type &&
                   L[1, level, 0] == type &&
                   L[1, level, 1] == type;
        }

        public bool GivenLevelOnlyInfront(int level, Prox p)
        {
            // Exactly one cell at the level, [0,level,1], may equal p; the other eight must differ
            // from it.
            return L[-1, level, -1] != p &&
                   L[-1, level, 0] != p &&
                   L[-1, level, 1] != p &&
                   L[0, level, -1] != p &&
                   L[0, level, 0] != p &&
                   L[0, level, 1] == p &&
                   L[1, level, -1] != p &&
                   L[1, level, 0] != p &&
                   L[1, level, 1] != p;
        }


        public bool OnePS_2()
        {
            // True when exactly one of L[-1,0,0] and L[1,0,0] is Same. With both Same the sum is
            // 2, so it is false.
            return ((L[-1, 0, 0] != Prox.Same ? 0 : 1) + (L[1, 0, 0] != Prox.Same ? 0 : 1)) == 1;
        }

        public bool LessTwoPSBelow_2()
        {
            // True when at most one of the two cells diagonally below along the first index is
            // Same. With both Same the sum is 2, so it is false.
            return (L[-1, -1, 0] != Prox.Same ? 0 : 1) +
                   (L[1, -1, 0] != Prox.Same ? 0 : 1) <= 1;
        }
    }
}
