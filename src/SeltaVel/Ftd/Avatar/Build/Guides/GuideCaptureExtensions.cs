/*
 * Turns a built construct into build-guide stages. Each stage records where every block goes, the
 * blocks' serialised data and text taken from a matching text block. CaptureFtd decides whether to
 * capture one construct or several. In the multi-stage case it captures each subconstruct and each
 * latched drone as its own stage, ordered by the integer in its name. CaptureOne serialises all of
 * a stage's blocks into the shared ByteStore.MegaBytes buffer, copies out the written length, then
 * opens a stage editor window.
 */
#region

using SeltaVel.Blocks.Tutorials;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Modding.Types.BuildGuides;
using SeltaVel.Ui.Displayer;

using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace SeltaVel.Ftd.Avatar.Build.Guides
{
    public static class GuideCaptureExtensions
    {
        public static bool CaptureFtd(this GuideCapture obj, AllConstruct c)
        {
            // A subconstruct passed in directly is captured on its own as a single stage.
            if (!c.IsMain)
            {
                return CaptureOne(obj, c);
            }

            // A main construct with no subconstructs and no drones also becomes a single stage.
            if (c.AllBasics.SubConstructList.Count == 0 &&
                c.Main.GetForce().MothershipAndDrone.DroneCount == 0)
            {
                return CaptureOne(obj, c);
            }

            // The stages are the subconstructs plus the main constructs of latched drones. The
            // main construct passed in is not one of them.
            var allStages = GetAllStages(c as MainConstruct);
            // Names that are not integers sort as 0. For example, "2", "Turret" and "1" order as
            // "Turret", "1", "2".
            allStages = allStages.OrderBy(GetIndexFromConstruct).ToList();
            var result = false;
            foreach (var construct in allStages)
            {
                // The non-short-circuit |= makes sure every stage is attempted. The result is true
                // if at least one stage was captured.
                result |= CaptureOne(obj, construct);
            }

            return result;
        }

        private static List<AllConstruct> GetAllStages(MainConstruct c)
        {
            var allStages = c.AllBasics.SubConstructList.Cast<AllConstruct>().ToList();
            // Only drone ports whose latch is engaged contribute, and drones whose construct is
            // null are dropped.
            allStages.AddRange(
                c.Main.GetForce().MothershipAndDrone.DronePorts.Where(t => t.DroneLatch.IsLatched)
                    .Select(t => t.DroneLatch.Them.OurForce.C).Where(t => t != null).ToList());
            return allStages;
        }

        private static bool CaptureOne(GuideCapture obj, AllConstruct c)
        {
            // Dead blocks and subconstruct active blocks are left out, so a stage holds only the
            // live blocks of this construct itself.
            List<Block> connectedBlocks = c.AllBasicsRestricted.AliveAndDead.Blocks.Where(t =>
                    t.IsAlive && t.item.ItemType != enumItemType.subconstructableActiveBlock)
                .ToList();

            // A construct with more than 100 such blocks is rejected before any stage is added.
            if (connectedBlocks.Count > 100)
            {
                return false;
            }

            var stage = new GuideElement("Unnamed");
            obj.GuideStages.Add(stage);

            // dataLength is the running write offset in the shared buffer, and id numbers each
            // serialised block. Skipped text blocks use neither.
            uint dataLength = 0;
            ulong id = 0;
            foreach (var block in connectedBlocks)
            {
                // Text blocks supply the stage's text, not blocks to place, so they are left out
                // of both the data and BlocksToPlace.
                if (block is TextBlock)
                {
                    continue;
                }

                var blockSaver = new SuperSaverBytesWithId();
                block.SaveLoad(blockSaver, null);
                blockSaver.Serialise(ByteStore.MegaBytes, ref dataLength, id++, 2);

                stage.BlocksToPlace.Add(
                    new GuideElement.GE
                    {
                        ItemReference = new ReferenceToComponentId(block.item.ComponentId),
                        LocalRotation = block.LocalRotation,
                        LocalPosition = block.LocalPosition,
                        ChangeType = GuideElement.GuideChangeType.Add
                    });
            }

            // Keeps only the dataLength bytes written for this stage.
            stage.BlockData = ByteStore.Truncate(dataLength);

            var textBlock = PickTextBlock(c);

            if (textBlock != null)
            {
                stage.Name.ScrapableEnglish = textBlock.Data.Text0.Us;
                stage.Description.ScrapableEnglish = textBlock.Data.GetSubTitle();
                stage.ExtraNote.ScrapableEnglish = textBlock.Data.GetText();
            }

            // The stage number passed in is the list count after the add, so the first stage shows
            // as 1.
            new GuideStageUi(stage, obj.GuideStages.Count).ActivateGui();

            return true;
        }

        /// <summary>
        /// Searches in this order and returns the first match. First any text block on this
        /// construct, alive or dead. Then, for a subconstruct, a text block on the main construct
        /// named like its active block. Then, for a drone, a text block on the mothership named
        /// like the drone. If none is found it returns null.
        /// </summary>
        private static TextBlock PickTextBlock(AllConstruct c)
        {
            var otherBlocks = c.AllBasicsRestricted.AliveAndDead.Blocks;
            var addToHere = otherBlocks.FirstOrDefault(t => t is TextBlock);
            if (addToHere != null)
            {
                return addToHere as TextBlock;
            }

            if (!c.IsMain)
            {
                string scName = (c as SubConstruct).ActiveBlock.IdSet.Name.Us;
                addToHere = c.Main.AllBasics.AliveAndDead.Blocks.FirstOrDefault(t =>
                    t is TextBlock && t.IdSet.Name.Us.Equals(scName, StringComparison.InvariantCultureIgnoreCase));
                if (addToHere != null)
                {
                    return addToHere as TextBlock;
                }
            }
            else if (c.Main.GetForce().MothershipAndDrone.IsDrone)
            {
                // The mothership is the first construct that has a drone port bound to this
                // drone's force.
                var mothership = StaticConstructablesManager.constructables.FirstOrDefault(t =>
                    t.GetForce().MothershipAndDrone.DronePorts.Any(tt => tt.Force == c.Main.GetForce()));
                if (mothership != null)
                {
                    string droneName = c.Main.GetName();
                    addToHere = mothership.AllBasics
                        .AliveAndDead.Blocks.FirstOrDefault(t =>
                            t is TextBlock && t.IdSet.Name.Us.Equals(droneName,
                                StringComparison.InvariantCultureIgnoreCase));
                    if (addToHere != null)
                    {
                        return addToHere as TextBlock;
                    }

                    // Lists the names of the mothership's text blocks so the warning shows which
                    // names were available to match.
                    string notFoundDetail = mothership.AllBasics
                        .AliveAndDead.Blocks.Where(t => t is TextBlock).Select(t => t.IdSet.Name).ToList()
                        .CommaSeparate(t => (string)t, false);
                    AdvLogger.LogWarning(
                        "Did not find a text block for drone name " + droneName + ". Found text blocks with names " +
                        notFoundDetail + ".");
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the stage order from the construct's name, or from its active block's name for a
        /// subconstruct. "3" gives 3, while "Stage 3" or an empty name gives 0.
        /// </summary>
        private static int GetIndexFromConstruct(AllConstruct t)
        {
            if (t.IsMain)
            {
                if (int.TryParse(t.Main.GetName(), out var result))
                {
                    return result;
                }
            }
            else
            {
                if (int.TryParse((t as SubConstruct).ActiveBlock.IdSet.Name.Us, out var result))
                {
                    return result;
                }
            }

            return 0;
        }
    }
}
