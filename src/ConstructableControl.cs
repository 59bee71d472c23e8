/*
 * Drives every spinner block on a construct from control input, and sets the jet balancer to the
 * construct's thruster module. Each increase or decrease method walks SpinnersStore by index and
 * skips entries that convert to false as a Block. It calls AllModeChange with a signed magnitude,
 * an axis, a matching stimulus direction and a fixed 1. Increase passes +1 with Positive, decrease
 * passes -1 with Negative. AllSpinJointStop stops every spinner regardless of axis.
 */
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.Controls.ConstructModules;
using SeltaVel.Common.Controls.Thrusters;
using SeltaVel.Core.Constants;
using SeltaVel.Ui.Displayer.Types;
using UnityEngine;
using SeltaVel.Modding;
using SeltaVel.Blocks.StatesAndTriggers;
using SeltaVel.Core.Timing;

[ConstructModule(typeof (IControl), typeof (IControlRestricted))]
public class ConstructableControl : ConstructableControlBase<MainConstruct, Block, BlockPart>
{
  /// <summary>
  /// Unset until LinkUpExternallyPriorToBlocksInitialising assigns the thruster module.
  /// </summary>
  protected override IJetBalancingRestricted JetBalancing { get; set; }

  public ConstructableControl(MainConstruct construct)
    : base(construct)
  {
  }

  /// <summary>
  /// Uses the construct's thruster module as the jet balancer.
  /// </summary>
  public override void LinkUpExternallyPriorToBlocksInitialising() => this.JetBalancing = this._construct.ThrustersRestricted;

  public void VerticalSpinJointIncrease()
  {
    // The count is read once before the loop, and the implicit Block conversion drops entries that
    // test false.
    int count = this._construct.BlockTypeStorage.SpinnersStore.Count;
    for (int index = 0; index < count; ++index)
    {
      Spinners block = this._construct.BlockTypeStorage.SpinnersStore.Blocks[index];
      if ((Block) block)
        block.AllModeChange(1f, Spinners.enumBlockDirections.vertical, StimulusDirection.Positive, 1f);
    }
  }

  public void VerticalSpinJointDecrease()
  {
    int count = this._construct.BlockTypeStorage.SpinnersStore.Count;
    for (int index = 0; index < count; ++index)
    {
      Spinners block = this._construct.BlockTypeStorage.SpinnersStore.Blocks[index];
      if ((Block) block)
        block.AllModeChange(-1f, Spinners.enumBlockDirections.vertical, StimulusDirection.Negative, 1f);
    }
  }

  public void LeftRightSpinJointIncrease()
  {
    int count = this._construct.BlockTypeStorage.SpinnersStore.Count;
    for (int index = 0; index < count; ++index)
    {
      Spinners block = this._construct.BlockTypeStorage.SpinnersStore.Blocks[index];
      // The three axis pairs differ only in the axis argument.
      if ((Block) block)
        block.AllModeChange(1f, Spinners.enumBlockDirections.leftright, StimulusDirection.Positive, 1f);
    }
  }

  public void LeftRightSpinJointDecrease()
  {
    int count = this._construct.BlockTypeStorage.SpinnersStore.Count;
    for (int index = 0; index < count; ++index)
    {
      Spinners block = this._construct.BlockTypeStorage.SpinnersStore.Blocks[index];
      if ((Block) block)
        block.AllModeChange(-1f, Spinners.enumBlockDirections.leftright, StimulusDirection.Negative, 1f);
    }
  }

  public void ForwardBackwardSpinJointIncrease()
  {
    int count = this._construct.BlockTypeStorage.SpinnersStore.Count;
    for (int index = 0; index < count; ++index)
    {
      Spinners block = this._construct.BlockTypeStorage.SpinnersStore.Blocks[index];
      if ((Block) block)
        block.AllModeChange(1f, Spinners.enumBlockDirections.forwardsbackwards, StimulusDirection.Positive, 1f);
    }
  }

  public void ForwardBackwardSpinJointDecrease()
  {
    int count = this._construct.BlockTypeStorage.SpinnersStore.Count;
    for (int index = 0; index < count; ++index)
    {
      Spinners block = this._construct.BlockTypeStorage.SpinnersStore.Blocks[index];
      if ((Block) block)
        block.AllModeChange(-1f, Spinners.enumBlockDirections.forwardsbackwards, StimulusDirection.Negative, 1f);
    }
  }

  public void VerticalSpinJointStop()
  {
  }

  public void LeftRightSpinJointStop()
  {
  }

  public void ForwardsBackwardsSpinJointStop()
  {
  }

  public void AllSpinJointStop()
  {
    int count = this._construct.BlockTypeStorage.SpinnersStore.Count;
    for (int index = 0; index < count; ++index)
    {
      Spinners block = this._construct.BlockTypeStorage.SpinnersStore.Blocks[index];
      // Stop is called on every spinner that tests true, with no axis filter.
      if ((Block) block)
        block.Stop();
    }
  }
}
