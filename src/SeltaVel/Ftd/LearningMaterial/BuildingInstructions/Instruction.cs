/*
 * Represents one block placement that a building tutorial expects: the item, its anchor cell, and
 * its forward and up directions in construct-local space. Check reads the construct's block at
 * that cell and grades it against the item and the orientation. How strict the orientation test is
 * depends on the RotationCheckType resolved in the constructor. Once a result is Okay it is kept
 * and never rechecked. ForwardOkay and UpOkay apply the same rules to a candidate orientation
 * before anything is placed. When the cell is empty, ClearOutInterferingBlocks removes blocks
 * sitting in the rest of the item's footprint.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.LearningMaterial.BuildingInstructions.Sets.Instructions;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using SeltaVel.Ui.Special.InfoStore;
using UnityEngine;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;
using Environment = System.Environment;

namespace SeltaVel.Ftd.LearningMaterial.BuildingInstructions
{
    public class Instruction : IInstruction
    {
        public Vector3i LocalPosition { get; }
        /// <summary>
        /// Recomputed on every read from ConstructBuildingOn, which InstructionSet.AddInstruction
        /// assigns, so the global values follow the construct as it moves.
        /// </summary>
        public Vector3 GlobalPosition => ConstructBuildingOn.SafeLocalToGlobal(LocalPosition);

        public ItemDefinition Item { get; }

        public Vector3i LocalForward { get; }
        public Vector3 GlobalForward => ConstructBuildingOn.SafeLocalDirectionToGlobalDirection(LocalForward);

        public Vector3i LocalUp { get; }
        public Vector3 GlobalUp => ConstructBuildingOn.SafeLocalDirectionToGlobalDirection(LocalUp);

        public AllConstruct ConstructBuildingOn { get; set; }

        /// <summary>
        /// Decides which orientation test Check, ForwardOkay and UpOkay apply. The constructor
        /// replaces Uncalculated with an auto-resolved type, so after construction it is never
        /// Uncalculated.
        /// </summary>
        public RotationCheckType RotationCheckingType { get; private set; } = RotationCheckType.Uncalculated;

        /// <summary>
        /// Sorting key: the anchor cell's dot product with the given weights. For example, position
        /// (2,3,4) with weights (0,1,0) gives 3, so InstructionSet.Sort(0,1,0) orders steps by
        /// ascending y.
        /// </summary>
        public int Sort(int xValue, int yValue, int zValue)
        {
            return LocalPosition.x * xValue + LocalPosition.y * yValue + LocalPosition.z * zValue;
        }

        /// <summary>
        /// Starts as Unchecked and is written only by Check. Once it is Okay it stays that way,
        /// because Check then returns immediately.
        /// </summary>
        public CheckResultFlag CheckResult { get; private set; } = CheckResultFlag.Unchecked;

        /// <summary>
        /// Looks the item up by Guid in the configured item container. When Configured.i is null,
        /// the null-conditional passes a null item on to the main constructor.
        /// </summary>
        public Instruction(Vector3i localPosition, Guid item, Vector3i localForward, Vector3i localUp, RotationCheckType checkType = RotationCheckType.Uncalculated) : this(localPosition,
            Configured.i?.Get<ModificationComponentContainerItem>().Find(item), localForward, localUp, checkType)
        {
        }

        /// <summary>
        /// Throttle timer for ClearOutInterferingBlocks, restarted each time that method scans a
        /// footprint.
        /// </summary>
        private RealTime _interferenceChecker = new RealTime();

        public static ILocFile _locFile;

        /// <summary>
        /// Loads the localisation file once for the type, before any Instruction is used, so
        /// ClearOutInterferingBlocks can fetch its info message.
        /// </summary>
        static Instruction()
        {
            _locFile = Loc.GetFile("Tutorial_Instruction");
        }

        public Instruction(Vector3i localPosition, ItemDefinition item, Vector3i localForward, Vector3i localUp, RotationCheckType checkType = RotationCheckType.Uncalculated)
        {
            LocalPosition = localPosition;
            Item = item;
            LocalForward = localForward;
            LocalUp = localUp;

            // An explicit check type is kept as given. Uncalculated asks RotationAutoResolveLogic
            // to choose one from the item, and a result that is still Uncalculated aborts
            // construction with an exception.
            RotationCheckingType = checkType;
            if (RotationCheckingType == RotationCheckType.Uncalculated)
            {
                RotationCheckingType = RotationAutoResolveLogic.CalculateRotation(item);
                if (RotationCheckingType == RotationCheckType.Uncalculated)
                {
                    throw new Exception("Should not still be Uncalculated");
                }
            }
        }

        public void Check(AllConstruct construct)
        {
            // Okay is final: if the accepted block is later removed, this instruction does not
            // notice.
            if (CheckResult != CheckResultFlag.Okay)
            {
                // A null or destroyed construct leaves the previous result untouched.
                if (construct != null && !construct.Destroyed)
                {
                    Block block = construct.AllBasics.ElementStorage.Read(LocalPosition);

                    // The tests run in order and the first failing one sets the result: empty
                    // cell, then item mismatch, then the orientation test chosen by
                    // RotationCheckingType. A type with no branch below, such as Off, passes any
                    // orientation once the item matches.
                    if (block == null)
                    {
                        CheckResult = CheckResultFlag.NoBlock;
                    }
                    else if (block.item != Item)
                    {
                        CheckResult = CheckResultFlag.WrongBlock;
                    }
                    else if (RotationCheckingType == RotationCheckType.Volume && !FilledVolumeCheck(block.LocalPosition, block.LocalRotation))
                    {
                        CheckResult = CheckResultFlag.WrongRotation;
                    }
                    else if (RotationCheckingType == RotationCheckType.Mesh && !MeshCheck(block.LocalRotation))
                    {
                        CheckResult = CheckResultFlag.WrongRotation;
                    }
                    else if (RotationCheckingType == RotationCheckType.Forward && block.LocalForward != LocalForward)
                    {
                        CheckResult = CheckResultFlag.WrongRotation;
                    }
                    else if (RotationCheckingType == RotationCheckType.ForwardAndUp && (block.LocalForward != LocalForward || block.LocalUp != LocalUp))
                    {
                        CheckResult = CheckResultFlag.WrongRotation;
                    }
                    else if (RotationCheckingType == RotationCheckType.Up && block.LocalUp != LocalUp)
                    {
                        CheckResult = CheckResultFlag.WrongRotation;
                    }
                    else if (RotationCheckingType == RotationCheckType.ConnectionsOkay &&
                             !RotationAutoResolveLogic.IsOkay(Item, new Quaterniond(block.LocalRotation), new Quaterniond(Quaternion.LookRotation(LocalForward, LocalUp))))
                    {
                        CheckResult = CheckResultFlag.WrongRotation;
                    }
                    else
                    {
                        // On success the block is marked immortal through TutorialSettings. The
                        // voice-over memory is also cleared, so the next StillToDoVoiceOvers.Get
                        // resets the clips even for the same label.
                        CheckResult = CheckResultFlag.Okay;

                        TutorialSettings.SetImmortal.MarkAsImmortal(block);
                        StillToDoVoiceOvers.NoSoundSelected();
                    }

                    // Only an empty anchor cell triggers clearing, since other blocks may occupy
                    // the rest of the item's footprint.
                    if (CheckResult == CheckResultFlag.NoBlock)
                    {
                        ClearOutInterferingBlocks(construct);
                    }
                }
            }
        }

        /// <summary>
        /// Matches orientation by shape: every mesh vertex rotated by the instruction's rotation
        /// must lie within 0.25 units of some vertex rotated by the placed rotation. Only rotations
        /// are compared, not positions, so two rotations that map the mesh onto itself count as
        /// equal.
        /// </summary>
        private bool MeshCheck(Quaternion placementLocalRotation)
        {
            var safeMesh = Item.GetSafeMesh();

            // An item with no mesh cannot be compared this way, so it passes.
            if (safeMesh == null)
            {
                return true;
            }

            Quaternion localRotation = Quaternion.LookRotation(LocalForward, LocalUp);
            Quaternion placementRotation = placementLocalRotation;

            var vertices = new List<Vector3>();

            foreach (Vector3 vert in safeMesh.vertices)
            {
                Vector3 store = localRotation * vert;
                vertices.Add(store);
            }

            // Each placed vertex removes every expected vertex near it, so anything left over has
            // no match.
            foreach (Vector3 vert in safeMesh.vertices)
            {
                Vector3 v2 = placementRotation * vert;
                vertices.RemoveAll(t => (t - v2).magnitude <= 0.25f);
            }

            return vertices.Count == 0;
        }

        /// <summary>
        /// Compares the cells the item fills at the block's anchor and rotation with the cells it
        /// fills when placed as instructed. Orientations that fill the same cells pass even if
        /// their directions differ.
        /// </summary>
        private bool FilledVolumeCheck(Vector3i placementLocalPosition, Quaternion placementRotation)
        {
            var instructionLocalRotation = Quaternion.LookRotation(LocalForward, LocalUp);

            int count = Item.SizeInfo.ArrayPositionsUsed;

            var positionsLeftToFill = new List<Vector3i>();

            for (var index = 0; index < count; index++)
            {
                Vector3i position = Item.SizeInfo.GetPosition(index, placementLocalPosition, placementRotation);
                positionsLeftToFill.Add(position);
            }

            // Each expected cell must be found and is removed once, so a cell listed twice must
            // also appear twice in the placed list. For example, placed cells {A,B} against
            // expected {A,C} fail at C.
            for (var index = 0; index < count; index++)
            {
                Vector3i position = Item.SizeInfo.GetPosition(index, LocalPosition, instructionLocalRotation);

                if (!positionsLeftToFill.Contains(position))
                {
                    return false;
                }

                positionsLeftToFill.Remove(position);
            }

            if (positionsLeftToFill.Count > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Throttled: it runs when _interferenceChecker.Since exceeds 1 or when force is set. Only
        /// items that span more than one cell have anything to clear.
        /// </summary>
        public void ClearOutInterferingBlocks(AllConstruct construct, bool force = false)
        {
            if (_interferenceChecker.Since > 1 || force)
            {
                if (Item.SizeInfo.ArrayPositionsUsed > 1)
                {
                    // The anchor cell's block, which is null when reached from Check with NoBlock.
                    // Cells holding this same block are left alone.
                    Block bottomBlock = construct.AllBasics.ElementStorage.Read(LocalPosition);

                    // Restarting the timer here means the next call without force must wait for it
                    // to pass 1 again.
                    _interferenceChecker.Now();

                    Quaternion instructionLocalRotation = Quaternion.LookRotation(LocalForward, LocalUp);
                    int count = Item.SizeInfo.ArrayPositionsUsed;

                    // Walks the footprint at the instruction's rotation, not at the rotation of
                    // any block already present.
                    for (var index = 0; index < count; index++)
                    {
                        Vector3i position = Item.SizeInfo.GetPosition(index, LocalPosition, instructionLocalRotation);
                        Block block = construct.AllBasics.ElementStorage.Read(position);

                        if (position != LocalPosition) // skip the step we just validated
                        {
                            if (block != bottomBlock)
                            {
                                // Each removal posts its own localised info message and plays the
                                // remove sound.
                                construct.AllBasics.PermanentlyRemoveBlock(block, true);

                                InfoStore.Add(_locFile.Get("Info_BuildProcess", "<color=red>A block was found that would block the build process- I have removed it</color>"));
                                GUISoundManager.GetSingleton().PlayRemoveSound();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tests a candidate forward before placement. It passes when the forward matches, when the
        /// type is Off or Up, or when the whole orientation passes the ConnectionsOkay, Volume or
        /// Mesh test. Any other type with a different forward returns false.
        /// </summary>
        public bool ForwardOkay(Vector3i position, Vector3i forward, Vector3i up)
        {
            if (LocalForward == forward)
            {
                return true;
            }
            else if (RotationCheckingType == RotationCheckType.Off)
            {
                return true;
            }
            else if (RotationCheckingType == RotationCheckType.Up)
            {
                return true;
            }
            else if (RotationCheckingType == RotationCheckType.ConnectionsOkay)
            {
                return RotationAutoResolveLogic.IsOkay(Item, new Quaterniond(Quaternion.LookRotation(forward, up)),
                    new Quaterniond(Quaternion.LookRotation(LocalForward, LocalUp)));
            }
            else if (RotationCheckingType == RotationCheckType.Volume)
            {
                return FilledVolumeCheck(position, Quaternion.LookRotation(forward, up));
            }
            else if (RotationCheckingType == RotationCheckType.Mesh)
            {
                return MeshCheck(Quaternion.LookRotation(forward, up));
            }

            return false;
        }

        /// <summary>
        /// Counterpart for the up direction: an equal up passes, Forward ignores up, and
        /// ConnectionsOkay, Mesh and Volume test the whole orientation. Every other type returns
        /// false when up differs.
        /// </summary>
        public bool UpOkay(Vector3i position, Vector3i forward, Vector3i up)
        {
            if (LocalUp == up)
            {
                return true;
            }

            if (RotationCheckingType == RotationCheckType.Forward)
            {
                return true;
            }
            else if (RotationCheckingType == RotationCheckType.ConnectionsOkay)
            {
                return RotationAutoResolveLogic.IsOkay(Item, new Quaterniond(Quaternion.LookRotation(forward, up)),
                    new Quaterniond(Quaternion.LookRotation(LocalForward, LocalUp)));
            }
            else if (RotationCheckingType == RotationCheckType.Mesh)
            {
                return MeshCheck(Quaternion.LookRotation(forward, up));
            }
            else if (RotationCheckingType == RotationCheckType.Volume)
            {
                return FilledVolumeCheck(position, Quaternion.LookRotation(forward, up));
            }

            return false;
        }
    }
}
