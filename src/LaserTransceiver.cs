/*
 * Relays a laser feeler wave from one transceiver block to the nearest other transceiver lying
 * straight ahead on its forward axis. The beam follows into a subconstruct when it meets the
 * carrying ActiveBlock from below, and back out to the parent when it meets it from above; a
 * three-point beam is then drawn through the transceiver. On each feeler pass OptionalFeelerSpread
 * rebuilds the cached link with a recursive search, forwards the same feeler into the linked
 * transceiver and queues the redraw through a callback. Transceivers find each other through the
 * LaserTransceiverStore they join and leave in StateChanged. A munition warner is driven by one
 * static pooled job that calls Warn for every registered warner; Warn scans missiles and CRAM and
 * APS shells and queues at most one warning sound per pass, while a change listener keeps its
 * line-of-sight flag current. An obsolete laser component and a small aiming-data struct complete
 * the set.
 */
using System.Collections.Generic;
using SeltaVel.Blocks.BlockBaseClass;
using SeltaVel.Blocks.Lasers.MunitionWarnings;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Recursion;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Effects.Creators;
using SeltaVel.Effects.Creators.Lasers;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Ftd.Blocks.Ai;
using SeltaVel.Ftd.Constructs.Modules.Main;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Profiling;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Common.ChangeEvents;
using SeltaVel.Common.ChangeEvents.Listeners;
using SeltaVel.Common.StatusChecking;
using UnityEngine;
using SeltaVel.Core.ChangeControl;
using ImageFinder = SeltaVel.Core.ImageFinder;
using Settings = SeltaVel.Ftd.Constructs.Modules.Main.Settings;

/// <summary>
/// Caches the nearest linked transceiver, the subconstructs crossed to reach it and the beam drawn
/// through this block. Every feeler pass rebuilds that cache from scratch through
/// FindOtherTransceivers. Clear empties it whenever the block is unlatched or joins or leaves a
/// construct.
/// </summary>
public class LaserTransceiver : LaserComponent
{
    // Local variables
    private LaserTransceiver m_ConnectedLaserTransceiver = null;
    private SubConstruct m_FirstSubconstructHit = null; // For back propagation return to the emmiter
    private SubConstruct m_LastSubconstructHit = null; // The SubConstruct that have the next transceiver in the beam
    private SubConstruct m_PreviousSubconstructHit = null; // The SubConstruct this transceiver is on, :)

    /// <summary>
    /// Created together with the beam in SpawnTheLaser, so it exists only when the block started in
    /// game; every change to the beam's end points is queued through it.
    /// </summary>
    private LaserDrawCallback _drawBeamCallback;
    /// <summary>
    /// Total path length in blocks to the cached transceiver, summed over every hop through
    /// subconstructs. -1 means nothing found yet, and both UpdateConnectedTransceiver and the
    /// pruning test in the search treat a negative value as having no best so far.
    /// </summary>
    private int m_CurrentDistance = -1;
    private LaserBeams m_ConnectingLaser = null; // This is the beam that can cover multiple transceiver, if any

    public static ILocFile _locFile = Loc.GetFile("Laser_Transciever");

    protected override int ConnectionType
    {
        // Same value that OptionalFeelerSpread writes into each feeler passing through this block.
        get { return 5; }
    }

    /// <summary>
    /// Rewrites the two outer points of the three-point beam: index 0 becomes the incoming origin
    /// and index 2 the target. Index 1 stays at the local zero set in SpawnTheLaser, so the line
    /// always bends through the transceiver itself.
    /// </summary>
    public class LaserDrawCallback : CallbackWithObjects<LaserTransceiver, SubConstruct, Block>
    {
        public LaserDrawCallback(LaserTransceiver obj) : base(obj)
        {
        }

        /// <summary>
        /// Either argument may be null. With both null every point sits at zero and the beam
        /// collapses to nothing, which is how Clear hides it. With no previous subconstruct and a
        /// target ahead, the points are zero, zero and the target: a straight segment from this
        /// block to the target.
        /// </summary>
        protected override void ApplyTo(LaserTransceiver obj, SubConstruct PreviousSubConstructHit, Block BlockHit)
        {
            if (null != BlockHit)
            {
                // Positions are read in world space and converted with GlobalPointToLocalPoint
                // because the renderer was switched to local coordinates in SpawnTheLaser.
                Vector3 decalingPosition = BlockHit.GameWorldPosition;
                Vector3 localDecalingPosition = obj.GlobalPointToLocalPoint(decalingPosition);
                if (PreviousSubConstructHit != null)
                {
                    // The origin is the ActiveBlock of the subconstruct the wave came through, so
                    // a beam arriving through a turret starts at that block rather than at this
                    // transceiver.
                    Vector3 OriginSubConstructWorldPosition = PreviousSubConstructHit.ActiveBlock.GameWorldPosition;
                    Vector3 OriginSubConstructLocalPosition = obj.GlobalPointToLocalPoint(OriginSubConstructWorldPosition);
                    obj.m_ConnectingLaser.LineRenderer.SetPosition(0, OriginSubConstructLocalPosition);
                }
                else
                {
                    obj.m_ConnectingLaser.LineRenderer.SetPosition(0, Vector3.zero);
                }
                obj.m_ConnectingLaser.LineRenderer.SetPosition(2, localDecalingPosition);
            }
            else
            {
                if (PreviousSubConstructHit != null)
                {
                    Vector3 OriginSubConstructWorldPosition = PreviousSubConstructHit.ActiveBlock.GameWorldPosition;
                    Vector3 OriginSubConstructLocalPosition = obj.GlobalPointToLocalPoint(OriginSubConstructWorldPosition);
                    obj.m_ConnectingLaser.LineRenderer.SetPosition(0, OriginSubConstructLocalPosition);
                }
                else
                {
                    obj.m_ConnectingLaser.LineRenderer.SetPosition(0, Vector3.zero);
                }
                // With no target the far end is pulled back onto the transceiver, leaving only the
                // segment from the origin, or nothing if there is no origin either.
                obj.m_ConnectingLaser.LineRenderer.SetPosition(2, Vector3.zero);
            }
        }
    }

    public override void ComponentStart()
    {
        // Outside the game neither the beam nor the draw callback is created.
        if (Get.IsInGame) SpawnTheLaser();
    }

    private void SpawnTheLaser()
    {
        // The blue beam starts at the block's world position and rotation and is then handed to
        // the construct as a carried object, so it moves with the block.
        m_ConnectingLaser = new LaserBeamMaker(GameWorldPosition, GameWorldRotation) { Color = Color.blue }.MakeBeam<LaserBeams>().GetComponent<LaserBeams>();

        // The reference places the beam at the block's local position and rotation on whichever
        // construct or subconstruct holds it; shrinking is turned off for it.
        ICarriedObjectReference coRef = new CarriedObjectReference(this, m_ConnectingLaser.gameObject, LocalPosition, LocalRotation, LevelOfDetail.Light7);
        coRef.AllowShrinking = false;
        GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject(coRef);

        // Local space keeps the end points fixed relative to the block while the construct moves;
        // the three points are origin, this block and target.
        m_ConnectingLaser.LineRenderer.useWorldSpace = false;
        m_ConnectingLaser.LineRenderer.positionCount = 3;
        m_ConnectingLaser.LineRenderer.SetPosition(1, Vector3.zero);

        _drawBeamCallback = new LaserDrawCallback(this);
    }

    /// <summary>
    /// Always grants access, so feelers enter this transceiver whatever the feeler's filter state.
    /// </summary>
    protected override bool CheckAccessToFeeler(LaserFeeler Feeler)
    {
        // We ignore the filter stop statement here :)
        return true;
    }

    /// <summary>
    /// Runs as the feeler wave reaches this block. It redoes the search for the nearest linked
    /// transceiver and forwards the same feeler into it. It then queues a redraw of the beam from
    /// the subconstruct the wave arrived through.
    /// </summary>
    protected override void OptionalFeelerSpread(IStack<ICall<LaserNode, LaserFeeler, LaserConnectedTypeInfo>> stack, LaserFeeler feeler)
    {
        feeler.SetConnection(5);

        // The search begins with Clear(false), so no link carries over from an earlier pass; only
        // the drawn beam is left as it is until the redraw below.
        FindOtherTransceivers();
        // The search can leave m_FirstSubconstructHit set by a branch that found nothing, so all
        // partial results are dropped when no match was made.
        if (m_CurrentDistance < 0) // None found (nor yet cached)
        {
            // Ensure there is no issue later
            m_ConnectedLaserTransceiver = null;
            m_LastSubconstructHit = null;
            m_FirstSubconstructHit = null;
        }
        // Get where the origin is to draw the beam
        m_PreviousSubconstructHit = feeler.SubConstructHit.Count == 0 ? null : feeler.SubConstructHit.Peek();

        // The top of the feeler's subconstruct stack, read just above, is where the wave entered;
        // an empty stack leaves the origin null and the beam is drawn from zero.
        if (null != m_ConnectedLaserTransceiver)
        {
            // Continue to propagate the feeler wave toward the next transceiver
            feeler.propagatingBlock = this;
            // We pass a fake SubConstruct that correspond to the one this transceiver is on :) and get ride of it afterward
            feeler.SubConstructHit.Push(m_LastSubconstructHit);
            // The pushed entry becomes the stack top that the next transceiver reads as its own
            // beam origin: the subconstruct whose search found it. When the match sat on this
            // transceiver's own construct the entry is null, and the next beam starts at the next
            // transceiver itself.
            m_ConnectedLaserTransceiver.SpreadFeelers(stack, feeler);
            // Popping restores the stack, so the caller continues with the same entries it passed
            // in.
            feeler.SubConstructHit.Pop();
        }
        // When the path left this construct through a subconstruct, the target drawn is that
        // subconstruct's ActiveBlock; otherwise it is the connected transceiver. With no
        // connection both are null and the far end collapses onto this block.
        _drawBeamCallback.Enqueue(m_PreviousSubconstructHit, m_FirstSubconstructHit == null ? m_ConnectedLaserTransceiver : m_FirstSubconstructHit.ActiveBlock);
    }

    /// <summary>
    /// Marks every laser node of the main construct for recalculation, so any change here makes all
    /// laser paths be rebuilt. Nothing is marked while the construct is destroyed or being
    /// scrapped.
    /// </summary>
    protected override void RelinkNeighbourNodes()
    {
        var constructParent = MainConstruct;
        if (constructParent.Destroyed || constructParent.IsScrapping) return;

        foreach (LaserNode c in constructParent.NodeSetsRestricted.LaserNodes.Nodes)
        {
            c.RecalculationNeeded = true;
        }
    }

    /// <summary>
    /// Clear after the base unlatch empties the cache and queues a collapsed beam.
    /// </summary>
    public override void Unlatch()
    {
        base.Unlatch();
        Clear();
    }

    /// <summary>
    /// Resets every cached link field and sets the distance back to -1. With bRemoveBeam it also
    /// queues (null, null) to the draw callback, which hides the beam. That step runs only when a
    /// beam with a LineRenderer was built.
    /// </summary>
    private void Clear(bool bRemoveBeam = true)
    {
        m_CurrentDistance = -1;

        m_ConnectedLaserTransceiver = null;
        m_LastSubconstructHit = null;
        m_FirstSubconstructHit = null;
        m_PreviousSubconstructHit = null;

        if (bRemoveBeam && null != m_ConnectingLaser && null != m_ConnectingLaser.LineRenderer)
        {
            _drawBeamCallback.Enqueue(null, null);
        }
    }

    // Check the construct and all its subconstruct
    private void FindOtherTransceivers()
    {
        Clear(false);

        // The search starts at this block on the construct or subconstruct that GetC() returns, at
        // distance 0 and with no subconstruct crossed yet.
        FindOtherTransceiversOnConstruct(LocalForward, LocalPosition, GetC(), 0, null);
    }

    /// <summary>
    /// Keeps only a strictly shorter path, so on a tie the earlier find stays and the first
    /// transceiver enumerated wins. With a cached 7, a new 5 replaces it and a new 7 does not; with
    /// nothing cached (-1), any path is taken.
    /// </summary>
    private bool UpdateConnectedTransceiver(LaserTransceiver NewlyConnectedLaserTransceiver, int NewDistance, SubConstruct TheSubconstructHit)
    {
        // We found a connected transceiver that is closer, we update the cache
        if (NewDistance < m_CurrentDistance || m_CurrentDistance < 0)
        {
            m_CurrentDistance = NewDistance;
            m_ConnectedLaserTransceiver = NewlyConnectedLaserTransceiver;
            // The subconstruct whose search found the match is stored with it;
            // OptionalFeelerSpread later pushes it for the next transceiver.
            m_LastSubconstructHit = TheSubconstructHit;
            return true;
        }
        return false;
    }

    // Recursive function that check for all transceivers on a construct or its subconstructs and returns the closest one to the source
    // (Well, its bloody hard to do :P)
    private void FindOtherTransceiversOnConstruct(Vector3i SenderLocalForward, Vector3i SenderLocalPosition, IAllConstruct SenderConstruct, int CurrentDistance, SubConstruct TheSubconstructHit)
    {
        // If we had already found a closer transceiver, we leave.
        if (m_CurrentDistance > 0 && CurrentDistance > m_CurrentDistance) return;

        // Every hop adds at least one block, so the test just above drops a branch already longer
        // than the best, while an equal length still goes on. The first-subconstruct record is
        // filled only when empty; the descents below clear it first when leaving the starting
        // construct.
        if (m_FirstSubconstructHit == null) m_FirstSubconstructHit = TheSubconstructHit;
        int hopDistance = 0;

        // First we look for any transceiver on the pointed-to construct
        foreach (LaserTransceiver NewlyConnectedLaserTransceiver in SenderConstruct.iBlockTypeStorageSpecific.LaserTransceiverStore.Blocks)
        {
            // Every transceiver in the store is tested, including this one. A receiver at the
            // sender's own position gives -1, so a transceiver never links to itself.
            hopDistance = GetDistanceIfBlocksLinked(SenderLocalForward, SenderLocalPosition, NewlyConnectedLaserTransceiver.LocalPosition);
            // The path length is the distance so far plus this hop: a turret entered 3 blocks
            // ahead, then a transceiver 4 blocks along inside it, gives 7.
            if (hopDistance > 0) UpdateConnectedTransceiver(NewlyConnectedLaserTransceiver, CurrentDistance + hopDistance, TheSubconstructHit);
        }

        SubConstruct SenderSubConstruct;

        // If it's a subconstruct, we check if the ActiveBlock (and by extention the Parent's construct) is reachable from here
        if ((SenderSubConstruct = SenderConstruct as SubConstruct) != null)
        {
            Block NewTurretBlock;
            // The beam can leave a subconstruct for its parent only through the subconstruct's
            // ActiveBlock, which must lie straight ahead.
            if (null != (NewTurretBlock = SenderSubConstruct.ActiveBlock))
            {
                hopDistance = GetDistanceIfBlocksLinked(SenderLocalForward, SenderLocalPosition, NewTurretBlock.LocalPosition);
                if (hopDistance > 0)
                {
                    // Exit requires the beam to point against the ActiveBlock's up, that is down
                    // onto it from above. For the unit axis vectors compared here, only the exact
                    // opposite axis passes.
                    if (IsSameOrientation(-SenderLocalForward, NewTurretBlock.LocalUp))
                    {
                        // The block's up is rotated by the subconstruct's spawn rotation. The
                        // parent search then continues from the subconstruct's spawn position,
                        // heading along the negated result.
                        Vector3i TransposedUP = SenderSubConstruct.SpawnedLocalRotation * NewTurretBlock.LocalUp;
                        // The record is cleared only when leaving the starting construct, so the
                        // branch about to run records this subconstruct as the one first crossed.
                        if (TheSubconstructHit == null) m_FirstSubconstructHit = null;
                        // The sender subconstruct is passed as the subconstruct crossed, so a
                        // transceiver found in the parent is cached with it.
                        FindOtherTransceiversOnConstruct(-TransposedUP, SenderSubConstruct.SpawnedLocalPosition, SenderSubConstruct.Parent, CurrentDistance + hopDistance, SenderConstruct as SubConstruct);
                    }
                }
            }
            else
            {
                // Without an ActiveBlock the exit is skipped and an error is logged. The second
                // message with block counts is written only when both constructs' block lists
                // exist.
                AdvLogger.LogError("Impossible to find the 'PrecisionSpinBlock', 'Spinners' or 'Turrets' of the SubConstruct in 'ExtendedFindOtherTransceiversOnConstruct()'",
                                   LogOptions.LogToAll);
                if(SenderConstruct.AllBasicsRestricted != null &&
                   SenderConstruct.AllBasicsRestricted.AliveAndDead != null &&
                   SenderSubConstruct.Parent.AllBasicsRestricted != null &&
                   SenderSubConstruct.Parent.AllBasicsRestricted.AliveAndDead != null)
                AdvLogger.LogError("SubConstruct '" + SenderConstruct.ToString() + "' (" + SenderConstruct.AllBasicsRestricted.AliveAndDead.Count +") with parent '"+SenderSubConstruct.Parent.ToString()+"' (" + SenderSubConstruct.Parent.AllBasicsRestricted.AliveAndDead.Count + ")", LogOptions.LogToAll);
            }
        }

        // Second we search for the subconstruct's subconstruct
        List<SubConstruct> NewSubConstructList = new List<SubConstruct>();
        NewSubConstructList = SenderConstruct.AllBasicsRestricted.SubConstructList;

        // A child subconstruct is entered only if its spawn position lies straight ahead of the
        // sender. Its ActiveBlock's up, rotated by the spawn rotation, must also point the same
        // way as the beam, so the beam meets it from below.
        foreach (SubConstruct NewSubConstruct in NewSubConstructList)
        {
            if (NewSubConstruct != null)
            {
                hopDistance = GetDistanceIfBlocksLinked(SenderLocalForward, SenderLocalPosition, NewSubConstruct.SpawnedLocalPosition);
                if (hopDistance > 0)
                {
                    Block NewTurretBlock;
                    if (null != (NewTurretBlock = NewSubConstruct.ActiveBlock))
                    {
                        if (IsSameOrientation(SenderLocalForward, NewTurretBlock.SubConstruct.SpawnedLocalRotation * NewTurretBlock.LocalUp))
                        {
                            // As with the exit above, leaving the starting construct clears the
                            // record so the child records itself as the first subconstruct
                            // crossed.
                            if (TheSubconstructHit == null) m_FirstSubconstructHit = null;
                            // Inside the child the search continues from the ActiveBlock's own
                            // local position along its unrotated LocalUp.
                            FindOtherTransceiversOnConstruct(NewTurretBlock.LocalUp, NewTurretBlock.LocalPosition, NewSubConstruct, CurrentDistance + hopDistance, NewSubConstruct);
                        }
                    }
                    else
                    {
                        // A child without an ActiveBlock is not entered; block counts are logged
                        // only when both block lists exist.
                        AdvLogger.LogError("Impossible to find the 'PrecisionSpinBlock', 'Spinners' or 'Turrets' of the child SubConstruct in 'ExtendedFindOtherTransceiversOnConstruct()'",
                                           LogOptions.LogToAll);
                        if(NewSubConstruct.AllBasicsRestricted != null && 
                           NewSubConstruct.AllBasicsRestricted.AliveAndDead != null &&
                           SenderConstruct.AllBasicsRestricted != null && 
                           SenderConstruct.AllBasicsRestricted.AliveAndDead != null)
                        AdvLogger.LogError("SubConstruct '" + NewSubConstruct.ToString() + "' (" + NewSubConstruct.AllBasicsRestricted.AliveAndDead.Count +") with parent '" + SenderConstruct.ToString() + "' (" + SenderConstruct.AllBasicsRestricted.AliveAndDead.Count + ")", LogOptions.LogToAll);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A dot product above 0.95 means under about 18 degrees apart for unit vectors. For the
    /// axis-aligned integer vectors passed here, only identical directions are accepted.
    /// </summary>
    private static bool IsSameOrientation(Vector3 SenderForward, Vector3 ReceiverForward)
    {
        return Vector3.Dot(SenderForward, ReceiverForward) > 0.95f; // Standard is 0.75f
    }

    // Return the distance in block if the Block are directly blocks linked
    // We really prefer to use Vector3i for a block's position but for this we need a Vector3 for the game to perform the mandatory 'Vector3.Dot()' (well, this is usefull to check direction)
    private static int GetDistanceIfBlocksLinked(Vector3i SenderLocalForward,
                                                 Vector3i SenderPosition,
                                                 Vector3i ReceiverPosition)
    {
        // This will be for checking if each block is on the same X or Y or Z local axis since ReceiverPosition belongs to another subconstruct and post transformed.
        int Sum = 0;
        // This is for knowing if the ReceiverPosition is ahead, at or behind the SenderPosition (its the distance between the two)
        int MainAxisDistance = -1; // We use -1 as initialization to know if it was properly set

        // Find the main axis and check the other two ... it will be faster if I only fully consider anterior&posterior, superior&inferior and left&right (as opposed to their many combinaisons)
        // Finds the main axis z
        if (SenderLocalForward == Vector3i.forward || SenderLocalForward == Vector3i.back)
        {
            // Linked means both coordinates off the beam axis match, so Sum must reach 2. With
            // forward (0,0,1), sender (2,3,4) and receiver (2,3,9), x and y match and the
            // main-axis distance is 5.
            Sum = (ReceiverPosition.x != SenderPosition.x ? 0 : 1) + (ReceiverPosition.y != SenderPosition.y ? 0 : 1);
            // Signed, so a receiver behind the sender gives a negative value; the dot test below
            // rejects it.
            MainAxisDistance = ReceiverPosition.z - SenderPosition.z;
        }
        // Finds the main axis y
        else if (SenderLocalForward == Vector3i.up || SenderLocalForward == Vector3i.down)
        {
            // Same pattern with y as the beam axis: x and z must match.
            Sum = (ReceiverPosition.x != SenderPosition.x ? 0 : 1) + (ReceiverPosition.z != SenderPosition.z ? 0 : 1);
            MainAxisDistance = ReceiverPosition.y - SenderPosition.y;
        }
        // Finds the main axis x
        else if (SenderLocalForward == Vector3i.right || SenderLocalForward == Vector3i.left)
        {
            // Same pattern with x as the beam axis: y and z must match.
            Sum = (ReceiverPosition.y != SenderPosition.y ? 0 : 1) + (ReceiverPosition.z != SenderPosition.z ? 0 : 1);
            MainAxisDistance = ReceiverPosition.x - SenderPosition.x;
        }
        else {
            // A zero forward is logged separately from other non-axis directions.
            if (SenderLocalForward == Vector3i.zero)
                AdvLogger.LogError("Local forward not set in 'AreTheseBlocksLinked()'", LogOptions.LogToAll);
            // Any forward that is not one of the six unit axes cannot be aligned and yields -1,
            // the same "not linked" value callers test with hopDistance > 0.
            return -1;
        }

        // The dot product with the forward keeps only receivers ahead. Offset (0,0,5) gives 5 and
        // returns 5. Offset (0,0,-3) gives -3 and returns -1. The sender's own position gives 0
        // and returns -1.
        if (Sum == 2 && Vector3.Dot(ReceiverPosition - SenderPosition, SenderLocalForward) > 0.5f)
            return MainAxisDistance < 0 ? -MainAxisDistance : MainAxisDistance;

        return -1;
    }

    public override BlockTechInfo GetTechInfo()
    {
        // Appends four localized statements to the base tech info, each pairing a loc key with
        // English text.
        return base.GetTechInfo().AddStatement(_locFile.Get("TechInfo_AnotherTransceiver", "Can connect to another laser transceiver")).
                                  AddStatement(_locFile.Get("TechInfo_TurretEnter", "Can 'enter' a turret/spinblock/piston by pointing toward it from under it")).
                                  AddStatement(_locFile.Get("TechInfo_TurretExit", "Can 'exit' a turret/spinblock/piston by pointing toward it from above it")).
                                  AddStatement(_locFile.Get("TechInfo_Turrets", "turrets/spinblocks/pistons can be stacked (same 'up' orientation and perfectly aligned) and a laser transceiver beam will go through each of them (note that the beam will not be displayed between the turret/spinblock/piston blocks, it will only be displayed when touching a laser transceiver)"));
    }

    /// <summary>
    /// Joining the store is what makes this block visible to other transceivers' searches. Both
    /// branches first Clear the cache and queue a collapsed beam.
    /// </summary>
    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);

        if (change.IsAvailableToConstruct)
        {
            Clear();
            GetConstructableOrSubConstructable().iBlockTypeStorageSpecific.LaserTransceiverStore.Add(this);
        }
        else if (change.IsLostToConstructOrConstructLost)
        {
            Clear();
            GetConstructableOrSubConstructable().iBlockTypeStorageSpecific.LaserTransceiverStore.Remove(this);
        }
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);

        // Cavity stats come from the node's governing block and are shown only once the block is
        // linked up.
        if (!LinkedUp)
            return;

        Node.GoverningBlock.AppendCavityStatsWithFirepower(tip, 400);
    }
}

/// <summary>
/// Laser weapon component whose only behaviour here is connection type 1 and a tooltip line marking
/// it obsolete.
/// </summary>
public class LaserWavefrontCoder : LaserWeaponComponent
{
    public static ILocFile _locFile = Loc.GetFile("Laser_WavefrontCoder");
    protected override int ConnectionType
    {
        get
        {
            return 1;
        }
    }
    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        var loc = 400;
        tip.Add(Position.TopRight, new ProTipSegment_Text(loc, _locFile.Get("Tip_Obsolete", "Obsolete block, safe to remove")));
    }
}

/// <summary>
/// Pooled task that calls Warn on each MissileWarner added to it. When profiling is active, OnStart
/// and OnFinish bracket the whole pass in the AI profiler's MunitionWarning timer.
/// </summary>
public class MunitionWarningJob : AbstractPooledTask<MissileWarner>
{
    public MunitionWarningJob(IThreadPooler pooler, int phase) : base(pooler, phase)
    {
    }

    protected override void OnStart()
    {
        if (P.Active)
            AbstractModule<AiProfiler>.Instance.MunitionWarning.Start();
    }

    protected override void PerformOnObject(ITimeStep dt, MissileWarner warner)
    {
        warner.Warn();
    }

    protected override void OnFinish()
    {
        if (P.Active)
            AbstractModule<AiProfiler>.Instance.MunitionWarning.Finish(-1);
    }
}

/// <summary>
/// All warners share one static job. Each warner is added to it when it joins a construct and
/// removed when it leaves. A change listener keeps the line-of-sight flag current, and Warn reads
/// that flag on the job's thread and hands any sound to _callback.
/// </summary>
public class MissileWarner : Block
{
    /// <summary>
    /// Created by the first warner that becomes available and shared by every warner afterwards;
    /// nothing here sets it back to null.
    /// </summary>
    private static MunitionWarningJob Job;
    public static ILocFile _locFile = Loc.GetFile("Laser_MissileWarner");

    /// <summary>
    /// Null until the first change notification computes line of sight, then true or false. Warn
    /// scans only when the flag is false, so a warner does nothing until that first check, while
    /// the tooltip and status check treat null as clear.
    /// </summary>
    private bool? viewObstructed;
    private SoundCallback _callback;

    /// <summary>
    /// Full cone in degrees; Warn compares against half of it, 55 degrees off the forward axis.
    /// </summary>
    private static readonly float FOV = 110;

    /// <summary>
    /// The construct's ProjectileWarning event fires on every call, before any sound toggle is
    /// checked. A sound plays only for the two handled types, when its toggle is on and a sound
    /// request is found.
    /// </summary>
    public void MakeWarningSound(WarningType warningType)
    {
        MainConstruct.EventsRestricted.ProjectileWarning.Happened();

        if (warningType == WarningType.MissileDetected)
        {
            if (!MainConstruct.SettingsRestricted.WarningSounds.CheckFlag(Settings.WarningSoundToggles.MissileSeen))
                return;

            var sr = new ImageFinder.SoundFinder().GetRequest(GameWorldPosition, "#missilewarning");

            if (sr == null)
                return;

            // All warners on a construct put their requests on the construct's single
            // WarningEventRegulator.
            sr.Regulator = MainConstruct.WarningEventRegulator;
            Pooler.GetPool<AdvSoundManager>().PlaySound(sr);
        }
        else if (warningType == WarningType.ShellDetected)
        {
            if (!MainConstruct.SettingsRestricted.WarningSounds.CheckFlag(Settings.WarningSoundToggles.ShellSeen))
                return;

            var sr = new ImageFinder.SoundFinder().GetRequest(GameWorldPosition, "#shellwarning");

            if (sr == null)
                return;

            sr.Regulator = MainConstruct.WarningEventRegulator;
            Pooler.GetPool<AdvSoundManager>().PlaySound(sr);
        }
    }

    public override void BlockStart()
    {
        base.BlockStart();
        // Warn queues every warning sound through this callback instead of calling
        // MakeWarningSound itself.
        _callback = new SoundCallback(this);
    }

    /// <summary>
    /// Each pass scans missiles, then the CRAM pool, then the APS pool, putting each munition
    /// through the same chain of range, team, height, distance and angle filters before the MWM
    /// decides on detection.
    /// </summary>
    [ExtraThread("Called from the MunitionWarningJob threaded job")]
    public void Warn()
    {
        // Needs a computed clear view and a positive altitude. At exactly 0 the warner neither
        // scans nor gets the underwater error from CheckStatus.
        if (viewObstructed == false && AltitudeAboveWaves > 0)
        {
            var MWM = MainConstruct.MWM;

            // Shared by all three loops, so at most one sound is queued per pass, and a missile
            // warning suppresses any shell warning in the same pass.
            bool sentSignal = false;
            var Position = GameWorldPosition;
            var Direction = GameWorldForwards;
            var localTeam = GetTeam();

            for (int i = 0; i < Objects.Instance.Missiles.Objects.Count; i++)
            {
                var missile = Objects.Instance.Missiles.Objects[i];
                // Entries whose bool conversion is false are skipped.
                if ((bool)missile)
                {
                    if (MWM.BotherChecking(missile))
                    {
                        // Missiles use the larger of their two detection ranges; anything at 5 or
                        // below is ignored.
                        float range = Mathf.Max(missile.ActiveDetectionRange, missile.PassiveDetectionRange);
                        if (range > 5)
                        {
                            // Don't bother detecting anything we're sure to interact friendlly with
                            if (GAME_STATE.AttackLogic(missile.Team, localTeam))
                            {
                                var safePosition = missile.SafePosition;
                                // Munitions whose SafePosition height is 0.75 or less are ignored.
                                if (safePosition.y > 0.75f)
                                {
                                    var diff = safePosition - Position;
                                    // Comparing squares avoids a square root. With range 400 the
                                    // limit is 160000, and an offset of (0,300,300) has squared
                                    // length 180000, so that missile is out of range.
                                    if (diff.sqrMagnitude < range * range)
                                    {
                                        var angle = Vector3.Angle(diff, Direction);
                                        if (angle < FOV/2)
                                        {
                                            // MissileDetected is still called for every munition
                                            // that passes the filters after the sound is queued,
                                            // so each detection reaches the MWM; only the sound is
                                            // limited.
                                            if (MWM.MissileDetected(missile))
                                            {
                                                if (!sentSignal)
                                                {
                                                    sentSignal = true;
                                                    _callback.Enqueue(WarningType.MissileDetected);
                                                }
                                                    
                                            }
                                        }
                                        
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // CRAM shells use only ActiveDetectionRange, tested before BotherChecking. Pool slots
            // are read by index up to PoolSize, and inactive ones are skipped.
            var cramPool = Pooler.GetPool<CramProjectilePool>();
            for (int i = 0; i < cramPool.PoolSize; i++)
            {
                var ppt = cramPool.PoolArray[i];
                if (ppt.IsActive)
                {
                    if (ppt.ActiveDetectionRange > 5)
                    {
                        if (MWM.BotherChecking(ppt))
                        {
                            // Don't bother detecting anything we're sure to interact friendlly with
                            if (GAME_STATE.AttackLogic(ppt.Team, localTeam))
                            {
                                var safePosition = ppt.SafePosition;
                                if (safePosition.y > 0.75f)
                                {
                                    var diff = safePosition - Position;
                                    if (diff.sqrMagnitude < ppt.ActiveDetectionRange * ppt.ActiveDetectionRange)
                                    {
                                        var angle = Vector3.Angle(diff, Direction);
                                        if (angle < FOV / 2)
                                        {
                                            if (MainConstruct.MWM.MissileDetected(ppt))
                                            {
                                                if (!sentSignal)
                                                {
                                                    sentSignal = true;
                                                    // Queued only if no missile or earlier shell already
                                                    // queued a sound this pass.
                                                    _callback.Enqueue(WarningType.ShellDetected);
                                                }
                                            }
                                        }
                                        
                                    }
                                }

                            }
                        }
                    }
                }
            }

            // APS shells go through the same checks in the same order as CRAM shells.
            var apsPool = Pooler.GetPool<AdvProjectilePool>();
            for (int i = 0; i < apsPool.PoolSize; i++)
            {
                var pt = apsPool.PoolArray[i];
                if (pt.IsActive)
                {
                    if (pt.ActiveDetectionRange > 5)
                    {
                        if (MWM.BotherChecking(pt))
                        {
                            // Don't bother detecting anything we're sure to interact friendlly with
                            if (GAME_STATE.AttackLogic(pt.Team, localTeam))
                            {
                                var safePosition = pt.SafePosition;
                                if (safePosition.y > 0.75f)
                                {
                                    var diff = safePosition - Position;
                                    if (diff.sqrMagnitude < pt.ActiveDetectionRange * pt.ActiveDetectionRange)
                                    {
                                        var angle = Vector3.Angle(diff, Direction);
                                        if (angle < FOV / 2)
                                        {

                                            if (MainConstruct.MWM.MissileDetected(pt))
                                            {
                                                if (!sentSignal)
                                                {
                                                    sentSignal = true;
                                                    _callback.Enqueue(WarningType.ShellDetected);
                                                }
                                            }
                                        }
                                        
                                    }
                                }

                            }
                        }
                    }
                }
            }
        }
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial(UniqueTipType.Special, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Munition Warning System"), _locFile.Get("SpecialDescription", "Detects incoming munitions for defense systems")));

        // Anything but a known obstruction, including the unchecked null state, shows the
        // clear-view and rotation lines.
        if (viewObstructed != true)
        {
            tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_ViewUnobstructed", "View is clear and camera is functioning")), Position.TopRight);

            // The percentage is 100 times DetectionRangeFactor: 40 degrees per second gives 50.
            tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Format("Tip_Rotating", "Rotating at a rate of {0} degrees per second which is reducing detection range to {1}% of the maximum detection range", Rounding.R1(CalculateTheRotationRate()), Rounding.R1(100*DetectionRangeFactor()))), Position.TopRight);
        }
        tip.SetSpecial_Interaction(_locFile.Get("Tip_PressQToConfig", "Press <<Q>> to configure the warning sounds"));
    }

    public override void Secondary(Transform T)
    {
        // Opens the settings UI that edits the construct's warning sound toggles.
        new WarningSettingsUi(new Warnings(MainConstruct.SettingsRestricted.WarningSounds, this)).ActivateGui();
    }
    public override void CheckStatus(IStatusUpdate updater)
    {
        base.CheckStatus(updater);

        // The two checks flag independently, so a submerged and obstructed warner reports both
        // errors.
        if (AltitudeAboveWaves < 0) updater.FlagError(this, _locFile.Get("Error_CantWorkUnderwater", "Cannot work underwater"));
        if (true == viewObstructed) updater.FlagError(this, _locFile.Get("Error_ViewObstructed", "View is obstructed and camera is disabled"));
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);

        // Joining adds the warner to the shared job and registers a listener that calls Changed.
        // Leaving undoes both, with the listener removed by passing the block.
        if (change.IsAvailableToConstruct)
        {
            if (Job == null)
            {
                Job = new MunitionWarningJob(GameEvents.Pool, 2);
            }
            Job.Add(this);

            GetConstructableOrSubConstructable().UpdatesRestricted.AddListener(new BlockGroupChangeListenerWithDelayAndUpdatePeriod(this, Changed, -1, 0, 1));
        }
        else if (change.IsLostToConstructOrConstructLost)
        {
            if (Job != null)
            {
                Job.Remove(this);
            }
            GetConstructableOrSubConstructable().UpdatesRestricted.RemoveListener(this);
        }
    }
    public override BlockTechInfo GetTechInfo()
    {
        // Builds tech info from a new BlockTechInfo rather than base.GetTechInfo(); the last
        // statement formats FOV with a degree sign.
        return new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_DetectsMissiles", "Detects missiles effectively out to large ranges (range depends on the level of thrust of the missile thrusters)")).
            AddStatement(_locFile.Get("TechInfo_DetectsShells", "Can also detect large CRAM and APS shells out to shorter ranges")).
            AddStatement(_locFile.Get("TechInfo_RequiresClearView", "Requires an unobstructed view out of the front of the camera to function (IR cameras cannot see through glass, either!)")).
            AddStatement(_locFile.Get("TechInfo_WorseWhenTurning", "Detection ranges are significantly reduced when the vehicle is turning. Above 20 degrees per second every doubling in rotation rate halves detection range.")).
            AddStatement(_locFile.Get("TechInfo_TrackedForSec", "Once a detection has been made the contact is usually tracked for 1 second (if no further detection is made)")).
            AddStatement(_locFile.Format("TechInfo_FOV", "Has a full field of view of {0}{1} so that 6 can cover all aspects of your vehicle.", FOV, "°"));
    }
    private ChangeEffect Changed(ChangeType type)
    {
        // The first change computes line of sight. After that, an obstructed view is rechecked
        // only when connections are lost, and a clear one only when connections are added.
        if (viewObstructed == null)
        {
            // The helper reports whether the line from this block along its forward leads clear
            // out of the vehicle, so the result is negated to give obstruction.
            viewObstructed = !GetConstructableOrSubConstructable().AllBasicsRestricted.Helper_ClearLineOfSightOutOfVehicle(LocalPosition, LocalForward, false);
        }
        else if (viewObstructed == true)
        {
            if ((type & ChangeType.LoseConnection) == ChangeType.LoseConnection)
            {
                viewObstructed = !GetConstructableOrSubConstructable().AllBasicsRestricted.Helper_ClearLineOfSightOutOfVehicle(LocalPosition, LocalForward, false);
            }
        }
        else if (viewObstructed == false)
        {
            if ((type & ChangeType.AddConnection) == ChangeType.AddConnection)
            {
                viewObstructed = !GetConstructableOrSubConstructable().AllBasicsRestricted.Helper_ClearLineOfSightOutOfVehicle(LocalPosition, LocalForward, false);
            }
        }

        // Always returns ChangeEffect.None.
        return ChangeEffect.None;
    }

    private float DetectionRangeFactor()
    {
        // There is no reduction up to 20 degrees per second; above that, range scales as 20
        // divided by the rate, so 40 gives 0.5 and 80 gives 0.25. Here it is used only for the
        // tooltip figure.
        return 1 / Mathf.Max(1, CalculateTheRotationRate() / 20);
    }

    private float CalculateTheRotationRate()
    {
        return global::MainConstruct.GetWorldAngularVelocity(this).magnitude * 57.29578f; // Magical conversion number from speed in rad/s to world angular speed in degree/second. Also known as 180/π
    }

    /// <summary>
    /// Carries a WarningType from Warn to MakeWarningSound through the callback's queue.
    /// </summary>
    public class SoundCallback : CallbackWithObject<MissileWarner, WarningType>
    {
        public SoundCallback(MissileWarner obj) : base(obj)
        {
        }

        protected override void ApplyTo(MissileWarner obj, WarningType toApply)
        {
            obj.MakeWarningSound(toApply);
        }
    }
}


/// <summary>
/// Valid becomes true only through the constructor, so a default AimingInfo reads as invalid with
/// every other field zero.
/// </summary>
public struct AimingInfo
{
    public Vector3 Direction;
    public float Altitude;
    public float Time;
    public bool Valid;

    public AimingInfo(Vector3 direction, float altitude, float time)
    {
        Direction = direction;
        Altitude = altitude;
        Time = time;
        Valid = true;
    }
}
