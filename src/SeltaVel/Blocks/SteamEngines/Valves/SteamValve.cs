/*
 * Models a steam valve block that joins two steam collections through its node: one on its local
 * forward side and one behind it. While the network is built, neighbouring pipes are linked on
 * both sides and empty cells become exhausts. Feelers passing through count valves, so valves
 * touching each other are flagged and later reported as an error. Neighbouring consumers and
 * providers attach through AttachConsumer and AttachProvider, which pick the node side from the
 * direction. ValveData is pushed into the node on each feeler pass, and the tooltip reads back
 * node pressures, open state, ACB commands and breach state.
 */
using SeltaVel.Blocks.SteamEngines.Ui;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.SteamEngines.Valves
{
    public class SteamValve : BlockComponent<SteamValveNode, SteamValveFeeler, SteamValveConnectedTypeInfo>, IBlockWithSteamStats, IAlive, IFlagState
    {
        public static ILocFile _locFile = Loc.GetFile("Steam_Pipe_Valve");

        /// <summary>
        /// Configuration shown in the tooltip and copied into Node each time a feeler flows down
        /// through FeelerFlowDown.
        /// </summary>
        public SteamValveData ValveData { get; set; } = new SteamValveData(1u);

        protected override int ConnectionType => 0;

        public SteamPartType PartType => SteamPartType.Valve;

        public override bool AllowStealingOfComponentsForHeadlessSets => true;

        public SteamStats Stats { get; set; }

        public override void StateChanged(IBlockStateChange change)
        {
            base.StateChanged(change);
            if (change.IsAvailableToConstruct)
            {
                // Joining the construct registers the block with the construct's
                // SteamValveNodeSet, which GetOrConstruct creates the first time any valve joins.
                // Leaving uses Get, which relies on the set made at join time.
                MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.GetOrConstruct((MainConstruct)MainConstruct, (MainConstruct mainConstruct) => new SteamValveNodeSet(mainConstruct)).AddBlock(this);
            }
            else if (change.IsLostToConstructOrConstructLost)
            {
                MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<SteamValveNodeSet>().RemoveBlock(this);
            }
        }

        public override void FeelerFlowDown(SteamValveFeeler feeler)
        {
            base.FeelerFlowDown(feeler);
            Node.ValveData = ValveData;
            SteamValveFeeler steamValveFeeler = feeler;
            // ValvesSeen is a counter carried by the feeler as it travels. A valve that brings it
            // to 2 or more marks the feeler's node, which CheckStatus reports as an error and
            // AppendToolTip uses to hide valve details.
            int valvesSeen = steamValveFeeler.ValvesSeen + 1;
            steamValveFeeler.ValvesSeen = valvesSeen;
            if (valvesSeen > 1)
            {
                feeler.Node.HasMultipleValves = true;
            }
        }

        public override void CheckStatus(IStatusUpdate updater)
        {
            base.CheckStatus(updater);
            // The null check lets the status check run before a node exists.
            if (Node != null && Node.HasMultipleValves)
            {
                updater.FlagError(this, _locFile.Get("Tip_MultipleValves", "Multiple valves attached directly to each other, flow disabled"));
            }
        }

        protected override void OtherNodeNetworkFound(BlockComponentBase link, Vector3i pointToCheck, Vector3i arrayDirection, Vector3i localDirection)
        {
            if (link is SteamPipe steamPipe)
            {
                // The direction from the valve is rotated by the inverse of the pipe's rotation
                // into the pipe's own frame. This lets CheckAccessDirection tell whether the pipe
                // has an opening on the side facing the valve.
                Vector3i pipeLocalDirection = Quaternion.Inverse(steamPipe.LocalRotation) * arrayDirection;
                if (steamPipe.CheckAccessDirection(pipeLocalDirection))
                {
                    // The pipe is linked in both directions. The valve node records which side the
                    // pipe is on, and the pipe node adds the valve to ValveFronts when the pipe
                    // lies on the valve's forward side, otherwise to ValveBacks.
                    if (arrayDirection == LocalForward)
                    {
                        Node.AttachPipe(steamPipe.Node, isFront: true);
                        steamPipe.Node.ValveFronts.Add(Node);
                    }
                    else
                    {
                        Node.AttachPipe(steamPipe.Node);
                        steamPipe.Node.ValveBacks.Add(Node);
                    }
                }
            }
        }

        public void SendAcbCommand(AcbCommand command)
        {
            // Stores the command together with the current frame number. Nothing is stored when
            // the valve has no node.
            if (Node != null)
            {
                Node.LastAcbCommand = command;
                Node.LastAcbFrame = GameTimer.Instance.FrameCounter;
            }
        }

        protected override void EmptySpaceFound(Vector3i localDirection, Vector3i arrayDirection)
        {
            // An empty neighbour cell becomes an exhaust venting into it. Each exhaust reads its
            // pressure from the collection on the opposite side: the forward exhaust reports the
            // back collection's pressure. It falls back to 0 when the node or that collection is
            // null.
            if (arrayDirection == LocalForward)
            {
                SteamExhaust consumer = new SteamExhaust(base.LocalPosition + arrayDirection, arrayDirection, SteamPartType.Valve, () => Node?.BackCollection?.Pressure ?? 0.0f);
                Node.AttachConsumer(consumer, isFront: true);
                Node.FrontCollection.Exhausts.Add(consumer);
            }
            else
            {
                SteamExhaust consumer = new SteamExhaust(base.LocalPosition + arrayDirection, arrayDirection, SteamPartType.Valve, () => Node?.FrontCollection?.Pressure ?? 0.0f);
                Node.AttachConsumer(consumer, isFront: false);
                Node.BackCollection.Exhausts.Add(consumer);
            }
        }

        public bool AttachConsumer(ISteamConsumer consumer, Vector3i arrayDirectionFrom)
        {
            // A consumer reaching the valve from its forward side is attached with isFront false
            // and the method returns false. From any other direction the node's default overload
            // is used and the result is true, so the caller learns which branch was taken.
            if (arrayDirectionFrom == LocalForward)
            {
                Node.AttachConsumer(consumer, isFront: false);
                return false;
            }
            Node.AttachConsumer(consumer);
            return true;
        }

        public void AttachProvider(ISteamProvider provider, Vector3i arrayDirection)
        {
            // Mirrors AttachConsumer's choice of side by direction, but returns no result.
            if (arrayDirection == LocalForward)
            {
                Node.AttachProvider(provider, isFront: false);
            }
            else
            {
                Node.AttachProvider(provider);
            }
        }

        public override void Secondary(Transform T)
        {
            new SteamValveUi(this).ActivateGui();
        }

        protected void AppendExhaustOutput(ProTip tip)
        {
            // Shows at most one exhaust's output, trying the front side first and then the back. A
            // side is skipped when its collection is a SteamPipeNode or holds no exhausts, and
            // only the first exhaust in the list is shown.
            if (Node.FrontCollection != null && !(Node.FrontCollection is SteamPipeNode) && Node.FrontCollection.Exhausts.Count > 0)
            {
                SteamSharedUiHelper.AppendExhaustOutput(tip, Node.FrontCollection.Exhausts[0]);
            }
            else if (Node.BackCollection != null && !(Node.BackCollection is SteamPipeNode) && Node.BackCollection.Exhausts.Count > 0)
            {
                SteamSharedUiHelper.AppendExhaustOutput(tip, Node.BackCollection.Exhausts[0]);
            }
        }

        protected void AddOpenPressureRanges(ProTip tip)
        {
            // Range bounds are scaled by 10 before display, and a side whose scaled range spans 0
            // to 10 adds no line. A range starting at 0 prints as an upper bound, one ending at 10
            // as a lower bound, and any other as both ends. For example, Lower 0 with Upper 0.5
            // scales to 0 and 5 and prints as "<5".
            float backLower = (float)ValveData.BackPressureRange.Lower * 10f;
            float backUpper = (float)ValveData.BackPressureRange.Upper * 10f;
            float frontLower = (float)ValveData.FrontPressureRange.Lower * 10f;
            float frontUpper = (float)ValveData.FrontPressureRange.Upper * 10f;
            if (backLower > 0f || backUpper < 10f)
            {
                string backCondition;
                if (backLower == 0f)
                {
                    backCondition = $" <{Rounding.R1(backUpper)}";
                }
                else if (backUpper == 10f)
                {
                    backCondition = $" >{Rounding.R1(backLower)}";
                }
                else
                {
                    backCondition = $"{Rounding.R1(backLower)}-{Rounding.R1(backUpper)}";
                }
                tip.Add(Position.MiddleLeft, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth, _locFile.Format("Tip_BackPressureRange", "Back pressure open condition:"), backCondition));
            }
            if (frontLower > 0f || frontUpper < 10f)
            {
                string frontCondition;
                if (frontLower == 0f)
                {
                    frontCondition = $" <{Rounding.R1(frontUpper)}";
                }
                else if (frontUpper == 10f)
                {
                    frontCondition = $" >{Rounding.R1(frontLower)}";
                }
                else
                {
                    frontCondition = $"{Rounding.R1(frontLower)}-{Rounding.R1(frontUpper)}";
                }
                tip.Add(Position.MiddleLeft, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth, _locFile.Format("Tip_FrontPressureRange", "Front pressure open condition:"), frontCondition));
            }
        }

        protected override void AppendToolTip(ProTip tip)
        {
            base.AppendToolTip(tip);
            tip.SetSpecial_Name(item.DisplayName + SteamSharedUiHelper.GetSteamSystemIdString(Stats), item.Description.ToString());
            // Pressures, ranges and status appear only once the block is linked and its node is
            // not flagged for multiple valves. Otherwise only the base tooltip and the name line
            // are shown.
            if (LinkedUp && !Node.HasMultipleValves)
            {
                tip.SetSpecial_Interaction(_locFile.Get("Tip_PressQToChange", "Press <<Q>> to change valve configuration"));
                // Pressures come from PressureWithoutValves, and a missing collection shows as 0.
                float frontPressure = ((Node.FrontCollection != null) ? Rounding.R1(Node.FrontCollection.PressureWithoutValves) : 0f);
                float backPressure = ((Node.BackCollection != null) ? Rounding.R1(Node.BackCollection.PressureWithoutValves) : 0f);
                tip.Add(Position.MiddleLeft, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth, _locFile.Format("Tip_BackPressure", "Back pressure:"), backPressure));
                tip.Add(Position.MiddleLeft, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth, _locFile.Format("Tip_FrontPressure", "Front pressure:"), frontPressure));
                AddOpenPressureRanges(tip);
                AppendExhaustOutput(tip);
                // A zero command is skipped, and values other than ForceOpen and ForceClose add no
                // line.
                if (Node.LastAcbCommand != 0)
                {
                    if (Node.LastAcbCommand == AcbCommand.ForceOpen)
                    {
                        tip.Add(Position.MiddleLeft, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth, _locFile.Get("Tip_AcbCommandReceived", "Command received from ACB:"), _locFile.Get("Tip_AcbCommandOpen", "Open")));
                    }
                    else if (Node.LastAcbCommand == AcbCommand.ForceClose)
                    {
                        tip.Add(Position.MiddleLeft, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth, _locFile.Get("Tip_AcbCommandReceived", "Command received from ACB:"), _locFile.Get("Tip_AcbCommandClose", "Close")));
                    }
                }
                SteamSharedUiHelper.AppendOpenClosedStatus(tip, Node.IsOpen);
                // The breach line appears only when CloseOnBreach is set. It switches from stating
                // the rule to a warning once the node reports a breach.
                if (ValveData.CloseOnBreach)
                {
                    if (!Node.HasBreach)
                    {
                        tip.Add(Position.MiddleLeft, new ProTipSegment_Text(SteamConstants.TooltipWidth, "<<" + _locFile.Get("Tip_ClosesOnBreach", "Closes when a breach is detected") + ">>"));
                    }
                    else
                    {
                        tip.Add(Position.MiddleLeft, new ProTipSegment_Text(SteamConstants.TooltipWidth, "<!" + _locFile.Get("Tip_BreachDetected", "Breach detected") + "!>"));
                    }
                }
            }
        }
    }
}
