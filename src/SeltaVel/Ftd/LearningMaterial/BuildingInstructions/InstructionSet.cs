/*
 * Groups the instructions that make up one tutorial step on a single construct and tracks whether
 * all of them are met. AddInstruction ties each instruction to the set's construct, and Sort can
 * reorder them. Check grades every instruction but hands only the first unmet one to StillToDo as
 * the next target. Draw outlines the unmet ones and shows a short-lived ghost mesh of that same
 * next instruction. BeginIncrementalBuild places the steps automatically, one per frame.
 */
using System.Collections;
using System.Collections.Generic;
using SeltaVel.Core.AssetReadWrite.Obj;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Geometry;
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.Widgets;
using SeltaVel.Modding.Types;
using UnityEngine;
using SeltaVel.Core.Types;

namespace SeltaVel.Ftd.LearningMaterial.BuildingInstructions
{
    public class InstructionSet
    {
        public List<IInstruction> Instructions { get; } = new List<IInstruction>();
        public string Description { get; private set; } = "";
        public string Title { get; private set; } = "";
        /// <summary>
        /// Set by Check: true only when every instruction was Okay on the last Check, which
        /// includes the case of an empty list.
        /// </summary>
        public bool Done = false;
        public AllConstruct Construct { get; }
        public MirrorTypeRequired MirrorRequired { get; set; } = MirrorTypeRequired.Off;
        public VoiceOver? VoiceOver { get; set; }

        /// <summary>
        /// Ghost mesh object for the next instruction, non-null only while its timed destroy is
        /// pending.
        /// </summary>
        private GameObject _render;

        /// <summary>
        /// Spaces out ghost creation: a new ghost is made only after more than 1 has passed on this
        /// timer.
        /// </summary>
        private GameTime _renderTime = new GameTime();

        public InstructionSet(AllConstruct construct, string title, string description)
        {
            Construct = construct;
            Title = title;
            Description = description;
        }

        public InstructionSet(AllConstruct construct, string description = "")
        {
            Construct = construct;
            Description = description;
        }

        public bool Check(StillToDo toDo)
        {
            // Done starts true and marks whether a failure has been seen yet. Every instruction is
            // still checked after a failure, so all CheckResults stay current for Draw, but only
            // the first unmet instruction is reported.
            Done = true;
            foreach (IInstruction instruction in Instructions)
            {
                instruction.Check(Construct);
                if (instruction.CheckResult != CheckResultFlag.Okay)
                {
                    if (Done)
                    {
                        toDo.NextInstruction(instruction, MirrorRequired);
                        Done = false;
                    }
                }
            }

            return Done;
        }

        public void AddInstruction(IInstruction instruction)
        {
            Instructions.Add(instruction);
            // Required by the Global properties of the instruction. Check also receives this same
            // construct.
            instruction.ConstructBuildingOn = Construct;
        }

        public void Draw()
        {
            var boundingBox = new BoundingBox();

            var color = new Color(0f, 0f, 0f, 0.4f);

            IVectorLineWrapper vl = VectorLines.i.Current;

            // Widens each box by half a cell on every side, so a one-cell item with zero SizePos
            // and SizeNeg spans -0.5 to 0.5, one whole cell.
            var robotBlockSizeReduction = new Vector3(0.5f, 0.5f, 0.5f);

            bool nextHasGotRenderedOnce = false;

            foreach (IInstruction instruction in Instructions)
            {
                int thickness = 1;

                Color setColour = color;

                if (instruction.CheckResult == CheckResultFlag.Okay)
                {
                    continue;
                }
                
                // The first unmet instruction in list order is the next one: it is drawn green and
                // thicker, and gets a ghost mesh when its mesh has more than three vertices.
                if (!nextHasGotRenderedOnce)
                {
                    nextHasGotRenderedOnce = true;
                    setColour = Color.green;
                    thickness = 2;

                    ISafeMesh? mesh = instruction.Item.GetSafeMesh();
                    if (mesh != null)
                    {
                        if (mesh.VertCount > 3)
                        {
                            DrawAMesh(vl, mesh, instruction);
                        }
                    }
                }

                if (instruction.CheckResult == CheckResultFlag.Unchecked)
                {
                }
                else if (instruction.CheckResult == CheckResultFlag.WrongBlock || instruction.CheckResult == CheckResultFlag.WrongRotation)
                {
                    setColour = Color.red;
                }

                Vector3 position = Construct.SafeLocalToGlobal(instruction.LocalPosition);
                Quaternion rotation = Construct.SafeLocalRotationToGlobalRotation(Quaternion.LookRotation(instruction.LocalForward, instruction.LocalUp));

                Vector3i sizePos = instruction.Item.SizeInfo.SizePos;
                Vector3i sizeNeg = instruction.Item.SizeInfo.SizeNeg;
                // The box extends from -SizeNeg to SizePos around the anchor. With SizeNeg 0 and
                // SizePos (0,0,1), it runs from -0.5 to 1.5 along local z, covering two cells.
                boundingBox.Update(position, rotation, -sizeNeg - robotBlockSizeReduction, sizePos + robotBlockSizeReduction);
                vl.Box(boundingBox, setColour, thickness);
            }
        }

        private void DrawAMesh(IVectorLineWrapper vl, ISafeMesh mesh, IInstruction element)
        {
            var position = Construct.SafeLocalToGlobal(element.LocalPosition);
            var rotation = Construct.SafeLocalRotationToGlobalRotation(Quaternion.LookRotation(element.LocalForward, element.LocalUp));

            // A ghost is made only when the timer has passed 1 and no ghost exists. It is parented
            // to the construct and destroyed after 0.5, after which Unity's null comparison lets
            // the next one be created.
            if (_renderTime.Since > 1f)
            {
                if (_render == null)
                {
                    _render = R_Core.EmptyMeshFilterWithRenderer.InstantiateACopy(position, rotation);
                    _render.transform.parent = Construct.myTransform;
                    _render.GetComponent<MeshFilter>().mesh = mesh.GetMesh();
                    _render.GetComponent<MeshRenderer>().material = element.Item.GetMaterial();

                    Object.Destroy(_render, 0.5f);
                    _renderTime.Now();
                }
            }
        }

        public void Sort(int xValue, int yValue, int zValue)
        {
            // Orders ascending by each instruction's weighted position sum. List.Sort is unstable,
            // so ties keep no guaranteed order.
            Instructions.Sort((x, y) => { return x.Sort(xValue, yValue, zValue).CompareTo(y.Sort(xValue, yValue, zValue)); });
        }

        public void BeginIncrementalBuild()
        {
            CoroutineLaunch.StartThisCoroutine(IncrementalBuild());
        }

        /// <summary>
        /// Yields one frame after each placed block. Steps that cannot be placed are skipped
        /// without waiting.
        /// </summary>
        private IEnumerator IncrementalBuild()
        {
            foreach (IInstruction step in Instructions)
            {
                var doIt = new ActionPlaceBlock(step, "");
                if (doIt.CanDoIt())
                {
                    doIt.DoItForMe();
                    yield return null;
                }
            }
        }
    }
}
