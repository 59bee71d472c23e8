/*
 * Concrete outstanding steps that an instruction can report through a StillToDo. Each one's
 * CanDoIt returns true, so the snippet always offers Enter help. DoItForMe performs the step for
 * the player through the build singleton, the inventory GUI, injected input or the target
 * construct. The constructors that take a position copy the instruction's LocalPosition into
 * MarkerPosition, so the snippet can highlight where to work. StillToDoLeaveBuildMode passes a
 * null instruction to the base and reads nothing from Instruction.
 */
#region

using SeltaVel.Core.Interp;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ui.Displayer;
using UnityEngine;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;

#endregion

namespace SeltaVel.Ftd.LearningMaterial.BuildingInstructions
{
    /// <summary>
    /// Completed for the player by calling PreviousC on the build singleton.
    /// ActionChangeToSubConstruct below does the same with NextC.
    /// </summary>
    public class ActionChangeToHull : StillToDoAction
    {
        public override void DoItForMe()
        {
            cBuild.GetSingleton().PreviousC();
        }

        public override bool CanDoIt()
        {
            return true;
        }

        public ActionChangeToHull(IInstruction instruction, string text) : base(instruction, text)
        {
        }
    }

    public class ActionChangeToSubConstruct : StillToDoAction
    {
        public override void DoItForMe()
        {
            cBuild.GetSingleton().NextC();
        }

        public override bool CanDoIt()
        {
            return true;
        }

        public ActionChangeToSubConstruct(IInstruction instruction, string text) : base(instruction, text)
        {
        }
    }

    public class ActionCloseInventory : StillToDoAction
    {
        public ActionCloseInventory(IInstruction instruction, string text) : base(instruction, text)
        {
        }

        public override bool CanDoIt()
        {
            return true;
        }

        public override void DoItForMe()
        {
            // Closes the inventory unconditionally. SelectBlockItem checks MenuActive before doing
            // the same.
            InventoryGUI.Instance.DeactivateGui();
        }
    }

    public class ActionEnterBuildMode : StillToDoAction
    {
        public override bool CanDoIt()
        {
            return true;
        }

        public override void DoItForMe()
        {
            // Starts building on the construct named by the instruction, so that construct must be
            // set for this step.
            cBuild.GetSingleton().RemoteCallToStartBuildOnThisConstructable(Instruction.ConstructBuildingOn);
        }

        public ActionEnterBuildMode(IInstruction instruction, string text) : base(instruction, text)
        {
        }
    }

    public class ActionFreeze : StillToDoAction
    {
        public override void DoItForMe()
        {
            // Does the step by injecting one CapsLock key hit into InputWrapper rather than
            // calling a freeze routine directly.
            InputWrapper.AddInjector(new KeyInjectorProvideAHitOnThisKey(KeyCode.CapsLock));
        }

        public override bool CanDoIt()
        {
            return true;
        }

        public ActionFreeze(IInstruction instruction, string text) : base(instruction, text)
        {
        }
    }

    public class ActionMoveBuildMarker : StillToDoAction
    {
        public ActionMoveBuildMarker(IInstruction instruction, string text) : base(instruction, text)
        {
            // The marker goal is the instruction's local position, which DoItForMe below also
            // jumps the marker to.
            MarkerPosition = instruction.LocalPosition;
        }

        public override void DoItForMe()
        {
            // Sets localPosition, so the position is taken relative to the marker transform's
            // parent.
            cBuild.GetSingleton().buildMarker.transform.localPosition = Instruction.LocalPosition;
        }

        public override bool CanDoIt()
        {
            return true;
        }
    }

    public class ActionPlaceBlock : StillToDoAction
    {
        public ActionPlaceBlock(IInstruction instruction, string text) : base(instruction, text)
        {
            MarkerPosition = instruction.LocalPosition;
        }

        public override bool CanDoIt()
        {
            return true;
        }

        public override void DoItForMe()
        {
            // Clears the blocks the instruction treats as in the way before the new block is
            // added.
            Instruction.ClearOutInterferingBlocks(Instruction.ConstructBuildingOn, true);


            // Builds the block rotation from the instruction's forward and up vectors, the same
            // way ActionRotateBuildMarker builds the marker rotation.
            var rot = Quaternion.LookRotation(Instruction.LocalForward, Instruction.LocalUp);
            var block = Instruction.Item.SpawnBlock();

            Instruction.ConstructBuildingOn.AddBlock(block, Instruction.LocalPosition, rot, 0);
            // Blocks placed by this helper are marked immortal through the tutorial settings.
            TutorialSettings.SetImmortal.MarkAsImmortal(block);
        }
    }

    public class ActionRemoveBlock : StillToDoAction
    {
        public ActionRemoveBlock(IInstruction instruction, string text) : base(instruction, text)
        {
            MarkerPosition = instruction.LocalPosition;
        }

        public override bool CanDoIt()
        {
            return true;
        }

        public override void DoItForMe()
        {
            // Looks up the block at the instruction's local position on the target construct and
            // removes it permanently.
            var block = Instruction.ConstructBuildingOn.AllBasics.GetBlockViaLocalPosition(Instruction.LocalPosition);

            Instruction.ConstructBuildingOn.AllBasics.PermanentlyRemoveBlock(block, true);
        }
    }

    public class ActionRotateBuildMarker : StillToDoAction
    {
        public ActionRotateBuildMarker(IInstruction instruction, string text) : base(instruction, text)
        {
        }

        public override void DoItForMe()
        {
            var rot = Quaternion.LookRotation(Instruction.LocalForward, Instruction.LocalUp);
            cBuild.GetSingleton().SetBuildMarkerLocalRotation(rot);
        }

        public override bool CanDoIt()
        {
            return true;
        }
    }

    public class SelectBlockItem : StillToDoAction
    {
        public SelectBlockItem(IInstruction instruction, string text) : base(instruction, text)
        {
        }

        public override void DoItForMe()
        {
            // Selects the instruction's item, then closes the inventory if it is open, returning
            // the player to the build view.
            cBuild.GetSingleton().SetBlockToPlace(Instruction.Item);

            if (InventoryGUI.Instance.MenuActive)
            {
                InventoryGUI.Instance.DeactivateGui();
            }
        }

        public override bool CanDoIt()
        {
            return true;
        }
    }

    /// <summary>
    /// Has no instruction, so the StillToDo text alone describes it.
    /// </summary>
    public class StillToDoLeaveBuildMode : StillToDoAction
    {
        public StillToDoLeaveBuildMode(string text) : base(null, text)
        {
        }

        public override bool CanDoIt()
        {
            return true;
        }

        public override void DoItForMe()
        {
            // Stops build mode. BuildInstructor.Check with LeaveBuildModeOnceDone set returns true
            // only after build mode is inactive.
            cBuild.GetSingleton().StopBuildMode(StopBuildModeType.ManualInOut, true);
        }
    }
}
