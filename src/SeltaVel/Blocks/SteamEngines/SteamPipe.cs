/*
 * Steam pipe block that joins its construct's SteamPipeNodeSet when it becomes available and
 * leaves it when lost. Each open face reported through EmptySpaceFound becomes an opening on this
 * pipe's single SteamExhaust. The first face creates the exhaust and registers it with the pipe's
 * node, and later faces add openings to it. After the base feeler flow the exhaust reference is
 * dropped unless IntegratedExhaust is true, so the next open face builds a new one. The tooltip
 * and the Q screen show pressure, attachments, exhaust output and stats only when the node,
 * exhaust or Stats exist.
 */
using SeltaVel.Blocks.SteamEngines.Ui;
using SeltaVel.Core.Types;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Displayer;
using SeltaVel.Localisation;

namespace SeltaVel.Blocks.SteamEngines
{
    public class SteamPipe : SteamPipingComponent
    {
        public static ILocFile _locFile;
        protected SteamExhaust Exhaust;
        protected override int ConnectionType => 0;
        public override bool AllowStealingOfComponentsForHeadlessSets => true;
        /// <summary>
        /// When a subclass returns true, the exhaust survives FeelerFlowDown instead of being
        /// rebuilt.
        /// </summary>
        protected virtual bool IntegratedExhaust => false;

        static SteamPipe()
        {
            _locFile = Loc.GetFile("Steam_Pipe");
        }

        public override void FeelerFlowDown(SteamPipeFeeler feeler)
        {
            base.FeelerFlowDown(feeler);

            if(!IntegratedExhaust)
                Exhaust = null;
        }

        protected override void EmptySpaceFound(Vector3i localDirection, Vector3i arrayDirection)
        {
            if (Exhaust == null)
            {
                // The pressure delegate reads the node each time it is called and gives 0 when the
                // pipe has no node. With no node, the exhaust is still created but joins no
                // consumer or exhaust list.
                Exhaust = new SteamExhaust(LocalPosition + arrayDirection, arrayDirection, SteamPartType.Exhaust, () => Node?.Pressure ?? 0f);
                Node?.Consumers.Add(Exhaust);
                Node?.Exhausts.Add(Exhaust);
            }
            else
            {
                Exhaust.AddOpening(LocalPosition + arrayDirection, arrayDirection);
            }
        }

        public override void StateChanged(IBlockStateChange change)
        {
            base.StateChanged(change);
            if (change.IsAvailableToConstruct)
            {
                // GetOrConstruct creates the construct's pipe set when the first pipe arrives;
                // later pipes join the same set.
                MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.GetOrConstruct<SteamPipeNodeSet>((MainConstruct)MainConstruct, (mainConstruct) => new SteamPipeNodeSet(mainConstruct)).AddBlock(this);
            }
            else if (change.IsLostToConstructOrConstructLost)
            {
                MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<SteamPipeNodeSet>().RemoveBlock(this);
            }
        }

        public override string GetConnectionInstructions()
        {
            return _locFile.Get("Return_Connect", "Connects to boilers or other pipes.", true);
        }

        public override void Secondary(Transform T)
        {
            // Q does nothing without Stats, matching the tooltip, which shows the Q prompt only
            // when Stats exist.
            if (Stats != null)
            {
                new SteamStatStandaloneUi(Stats).ActivateGui(GuiActivateType.Setup);
            }
        }

        protected override void AppendToolTip(ProTip tip)
        {
            base.AppendToolTip(tip);
            // The steam system id string is appended straight after the item's display name.
            tip.SetSpecial_Name(item.DisplayName + SteamSharedUiHelper.GetSteamSystemIdString(Stats), item.Description.ToString());
            // Without a node, the tooltip stops after the name, skipping the pressure,
            // attachments, exhaust output and Q prompt.
            if (Node == null)
            {
                return;
            }

            SteamSharedUiHelper.AppendPipePressureBar(tip, Node);
            SteamSharedUiHelper.AppendPipeAttachmentCounts(tip, Node);
            if (Exhaust != null)
            {
                SteamSharedUiHelper.AppendExhaustOutput(tip, Exhaust);
            }
            if (Stats != null)
            {
                SteamSharedUiHelper.AppendQToSteamStatPrompt(tip);
            }
        }
    }
}
