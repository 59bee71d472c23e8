/*
 * Keeps adjoining large rudder blocks in agreement on one setting, whether force is applied at the
 * construct's centre-of-mass height or at the block itself. A placed block, or one whose setting
 * is toggled with Q, copies a block's BigRudderData to the clipboard helper and pastes it into
 * every BigRudder reachable through face-adjacent BigRudders. Each flood gets a fresh id from a
 * counter shared by every instance, and each visited block is stamped with it so it is pasted only
 * once. The tooltip reports the current choice.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Tips;
using System.Threading;
using UnityEngine;

public class BigRudder : Block
{
    public static ILocFile _locFile = Loc.GetFile("ControlSurface_BigRudder");
    /// <summary>
    /// Shared by every instance; Interlocked.Increment returns 1 on first use, so a live flood
    /// never carries the initial id 0.
    /// </summary>
    private static int iteration = 0;

    public float forceScale;
    public BigRudderData Data { get; set; } = new BigRudderData(0u);

    public Vector3 _velocityLerp;
    /// <summary>
    /// Id of the last flood that reached this block; a match means the block was already visited in
    /// that flood.
    /// </summary>
    private int spreadId = 0;

    public override void BlockStart()
    {
        base.BlockStart();
        // Falls back to 1 when the item defines no ForceScale variable.
        this.forceScale = this.item.Code.Variables.GetFloat("ForceScale", 1f);
    }

    public override bool BlocksPropulsion(Block B) => Vector3i.Collinear(B.LocalForward, LocalUp);

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        // Registers or unregisters this block as a rudder segment on whichever construct or
        // subconstruct owns it.
        GetConstructableOrSubConstructable().iBlockTypeStorageSpecific.RudderSegments.AddRemove(change, this);

        if (change.IsAvailableToConstruct)
        {
            // Checks faces in a fixed order (up, down, left, right, forward, back) and takes the
            // first BigRudder found, so the new block and its whole group adopt that neighbour's
            // settings.
            BigRudder neighbour = FindNeighbour(Vector3i.up) as BigRudder;
            if (null == neighbour) neighbour = FindNeighbour(Vector3i.down) as BigRudder;
            if (null == neighbour) neighbour = FindNeighbour(Vector3i.left) as BigRudder;
            if (null == neighbour) neighbour = FindNeighbour(Vector3i.right) as BigRudder;
            if (null == neighbour) neighbour = FindNeighbour(Vector3i.forward) as BigRudder;
            if (null == neighbour) neighbour = FindNeighbour(Vector3i.back) as BigRudder;

            if (null != neighbour)
            {
                neighbour.Spread();
            }
        }
    }

    public override void Secondary(Transform T)
    {
        // A null transform does nothing, so the toggle only happens on a real interaction.
        if (!(T == null))
        {
            this.Data.stabilizeY.Us = !this.Data.stabilizeY.Us;
            // Pushes the toggled value to every connected large rudder so the group keeps one
            // setting.
            this.Spread();
        }
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Large rudder", true), _locFile.Get("SpecialDescription", "Press <<Q>> to change where the force is applied", true));

        if (this.Data.stabilizeY.Us)
            tip.Add(Position.Right, _locFile.Get("StabilizeOn", "Force applied at the CoM height (locally in the MainConstruct)", true));
        else
            tip.Add(Position.Right, _locFile.Get("StabilizeOff", "Force applied where the large rudder block is", true));
    }

    private void Spread()
    {
        // The clipboard must hold this block's data before the flood starts, because every Paste
        // in the recursion reads from it.
        CopyPaster.Copy<BigRudderData>((BigRudderData)this.Data);
        this.spreadId = Interlocked.Increment(ref iteration);
        // The zero direction starts the flood with this block's own lookup.
        this.Spread(Vector3i.zero);
    }

    private void Spread(Vector3i direction)
    {
        // The id check stops revisiting blocks and keeps the recursion from cycling; the
        // zero-direction case skips it so the starting lookup always proceeds.
        if (FindNeighbour(direction) is BigRudder neighbour && (neighbour.spreadId != this.spreadId || direction == Vector3i.zero))
        {
            CopyPaster.Paste<BigRudderData>(neighbour.Data);
            // Stamps the block before recursing, so a neighbour that looks back at it sees a
            // matching id and stops.
            neighbour.spreadId = this.spreadId;
            neighbour.Spread(Vector3i.up);
            neighbour.Spread(Vector3i.down);
            neighbour.Spread(Vector3i.right);
            neighbour.Spread(Vector3i.left);
            neighbour.Spread(Vector3i.forward);
            neighbour.Spread(Vector3i.back);
        }
    }

    /// <summary>
    /// Per-block settings that are copied and pasted across a connected rudder group.
    /// </summary>
    public class BigRudderData : PrototypeSystem
    {
        [LocalVariableScraped(0u, "###ControlSurface_BigRudder.Attribute_StabilizeY", "Stabilize Y", "Indicates if we apply the force at the Mainconstruct CoM height (locally) or if we apply it to the big rudder block itself")]
        public Var<bool> stabilizeY { get; set; } = new Var<bool>(true);

        public BigRudderData(uint uniqueId) : base(uniqueId) { }
    }
}
