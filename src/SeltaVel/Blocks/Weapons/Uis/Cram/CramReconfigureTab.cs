/*
 * Builds a console tab for one CRAM cannon that edits five packer ratios held in the cannon's
 * CramPackerData and then pushes them out through CramPackerRefitter. The ratios can go to this
 * cannon, to its turret, or to every cannon reached by ApplyPackerRatiosToAll. Each slider reads
 * and writes the focused cannon directly, so an edited ratio stays on the cannon even if no apply
 * button is pressed. Below the buttons the tab shows packer connection counts and the time between
 * shots. All of its text comes from the Weapons_CramTab localisation file.
 */
using System;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.Weapons.Uis.Cram
{
    public class CramReconfigureTab : SuperScreen <CannonFiringPiece>
    {
        public CramReconfigureTab(ConsoleWindow window, CannonFiringPiece focus): base(window, focus)
        {
        }

        public override void Build()
        {
            CreateHeader(CramReconfigureTab._locFile.Get("Segment_PackerConfig", "Automatic packer refit", true), new ToolTip(CramReconfigureTab._locFile
                .Get("Segment_PackerConfig_Tip", "Change the packer addons of this CRAM cannon", true)
                , 200f) );
            ScreenSegmentStandard screenSegmentStandard = CreateStandardSegment();
            screenSegmentStandard.SpaceAbove = 10f;
            // Each slider spans 0 to 100 with a step argument of 1. Its setter rounds the float
            // before storing it, so a slider value of 42.6 is written as 43 and the stored ratio
            // stays a whole number.
            screenSegmentStandard.AddInterpretter(SubjectiveFloatClampedWithBar <CannonFiringPiece>
                .Quick(_focus, 0f, 100f, 1f, M.m <CannonFiringPiece>(new Func <CannonFiringPiece, float>(delegate(CannonFiringPiece I)
                {
                    return I.CramPackerData.CompactorRatio;
                })), CramReconfigureTab._locFile.Get("Segment_PackerConfig_Compact", "Payload compactor weight", true), delegate(CannonFiringPiece I, float f)
                {
                    // Writing straight into I.CramPackerData changes the cannon's stored ratio at
                    // once; the packer addons themselves only change when one of the apply buttons
                    // runs the refitter.
                    I.CramPackerData.CompactorRatio = Mathf.RoundToInt(f);
                }, new ToolTip(CramReconfigureTab._locFile
                .Get("Segment_PackerConfig_Compact_Tip", "Payload compactor weight", true)
                , 200f)) );
            screenSegmentStandard.AddInterpretter(SubjectiveFloatClampedWithBar <CannonFiringPiece>
                .Quick(_focus, 0f, 100f, 1f, M.m <CannonFiringPiece>(new Func <CannonFiringPiece, float>(delegate(CannonFiringPiece I)
                {
                    return I.CramPackerData.HardenerRatio;
                })), CramReconfigureTab._locFile.Get("Segment_PackerConfig_Hard", "Hardener pellet weight", true), delegate(CannonFiringPiece I, float f)
                {
                    I.CramPackerData.HardenerRatio = Mathf.RoundToInt(f);
                }, new ToolTip(CramReconfigureTab._locFile
                .Get("Segment_PackerConfig_Hard_Tip", "Hardener pellet weight", true)
                , 200f)) );
            screenSegmentStandard.AddInterpretter(SubjectiveFloatClampedWithBar <CannonFiringPiece>
                .Quick(_focus, 0f, 100f, 1f, M.m <CannonFiringPiece>(new Func <CannonFiringPiece, float>(delegate(CannonFiringPiece I)
                {
                    return I.CramPackerData.ExpRatio;
                })), CramReconfigureTab._locFile.Get("Segment_PackerConfig_He", "HE pellet weight", true), delegate(CannonFiringPiece I, float f)
                {
                    I.CramPackerData.ExpRatio = Mathf.RoundToInt(f);
                }, new ToolTip(CramReconfigureTab._locFile
                .Get("Segment_PackerConfig_He_Tip", "HE pellet weight", true)
                , 200f)) );
            screenSegmentStandard.AddInterpretter(SubjectiveFloatClampedWithBar <CannonFiringPiece>
                .Quick(_focus, 0f, 100f, 1f, M.m <CannonFiringPiece>(new Func <CannonFiringPiece, float>(delegate(CannonFiringPiece I)
                {
                    return I.CramPackerData.FragRatio;
                })), CramReconfigureTab._locFile.Get("Segment_PackerConfig_Frag", "Frag pellet weight", true), delegate(CannonFiringPiece I, float f)
                {
                    I.CramPackerData.FragRatio = Mathf.RoundToInt(f);
                }, new ToolTip(CramReconfigureTab._locFile
                .Get("Segment_PackerConfig_Frag_Tip", "Frag pellet weight", true)
                , 200f)) );
            screenSegmentStandard.AddInterpretter(SubjectiveFloatClampedWithBar <CannonFiringPiece>
                .Quick(_focus, 0f, 100f, 1f, M.m <CannonFiringPiece>(new Func <CannonFiringPiece, float>(delegate(CannonFiringPiece I)
                {
                    return I.CramPackerData.EmpRatio;
                })), CramReconfigureTab._locFile.Get("Segment_PackerConfig_Emp", "EMP pellet weight", true), delegate(CannonFiringPiece I, float f)
                {
                    I.CramPackerData.EmpRatio = Mathf.RoundToInt(f);
                }, new ToolTip(CramReconfigureTab._locFile
                .Get("Segment_PackerConfig_Emp", "EMP pellet weight", true)
                , 200f)) );
            // The column count matches the number of buttons added below. With a SubConstruct
            // there are three buttons (cannon, turret, all) and three columns; otherwise the
            // turret button is skipped and two columns remain.
            ScreenSegmentTable screenSegmentTable = CreateTableSegment( (_focus.SubConstruct != null) ?  3 : 2, 1);
            screenSegmentTable.SqueezeTable = false;
            screenSegmentTable.SpaceAbove = 20f;
            screenSegmentTable.SpaceBelow = 20f;
            screenSegmentTable.AddInterpretter(SubjectiveButton <CannonFiringPiece>
                .Quick(_focus, CramReconfigureTab._locFile
                .Get("Segment_PackerConfig_ApplyToCannon", "Apply to cannon", true), new ToolTip(CramReconfigureTab._locFile
                .Get("Segment_PackerConfig_ApplyToCannon_Tip", "Apply ratios to this cannon", true)
                , 200f), delegate(CannonFiringPiece I)
                {
                    // Passes the cannon's own packer data together with the cannon itself, so the
                    // refitter applies the ratios stored here to this same cannon.
                    CramPackerRefitter.ApplyPackerRatios(I.CramPackerData, I);
                }) );
            // The turret button is only added when the cannon sits on a SubConstruct, which is the
            // same condition that chose three columns for the table.
            if (_focus.SubConstruct != null)
            {
                screenSegmentTable.AddInterpretter(SubjectiveButton <CannonFiringPiece>
                    .Quick(_focus, CramReconfigureTab._locFile
                    .Get("Segment_PackerConfig_ApplyToTurret", "Apply to turret", true), new ToolTip(CramReconfigureTab._locFile
                    .Get("Segment_PackerConfig_ApplyToTurret_Tip", "Apply ratios to all CRAM cannons on this turret", true)
                    , 200f), delegate(CannonFiringPiece I)
                    {
                        CramPackerRefitter.ApplyPackerRatiosToTurret(I.CramPackerData, I);
                    }) );
            }
            screenSegmentTable.AddInterpretter(SubjectiveButton <CannonFiringPiece>
                .Quick(_focus, CramReconfigureTab._locFile
                .Get("Segment_PackerConfig_ApplyToAll", "Apply to all cannons", true), new ToolTip(CramReconfigureTab._locFile
                .Get("Segment_PackerConfig_ApplyToAll_Tip", "Apply ratios to all CRAM cannons on this craft", true)
                , 200f), delegate(CannonFiringPiece I)
                {
                    // Every apply button hands over the same CramPackerData; only the refitter
                    // method called differs.
                    CramPackerRefitter.ApplyPackerRatiosToAll(I.CramPackerData, I);
                }) );
            ScreenSegmentStandard connectionsSegment = CreateStandardSegment();
            // The total is the sum of the node's Compactors and TotalPerSec stats. It is read
            // once, when Build runs.
            int totalConnections = _focus.Node.Stats.Compactors + _focus.Node.Stats.TotalPerSec;
            int ownConnections = 0;
            // Only packer addons whose Node is this cannon's node add to ownConnections. Any other
            // block in the component list is skipped, whether it is not a CannonPackerAddon or
            // belongs to a different node.
            foreach (BlockComponentBase blockComponentBase in _focus.Node.ComponentList.Blocks)
            {
                CannonPackerAddon cannonPackerAddon = blockComponentBase as CannonPackerAddon;
                if (cannonPackerAddon != null && cannonPackerAddon.Node == _focus.Node)
                {
                    ownConnections += cannonPackerAddon.OwnNodeConnections;
                }
            }
            // Shared is what remains of the total after this node's own addons are counted; for
            // example, a total of 12 with 8 own connections shows 4 shared.
            int sharedConnections = totalConnections - ownConnections;
            connectionsSegment.AddInterpretter(SubjectiveDisplay <CannonFiringPiece>
                .Quick(_focus, M.m <CannonFiringPiece>(delegate(CannonFiringPiece I)
                {
                    // totalConnections and sharedConnections are locals captured by this delegate,
                    // so the text always shows the counts taken when Build ran, even if the addons
                    // change later.
                    return CramReconfigureTab._locFile.Format("Segment_PackerConfig_TotalConnections", "Total packer connections: <<{0}>> (<<{1}>> shared from another cannon)", totalConnections, sharedConnections);
                })) );
            connectionsSegment.AddInterpretter(SubjectiveDisplay <CannonFiringPiece>
                .Quick(_focus, M.m <CannonFiringPiece>(delegate(CannonFiringPiece I)
                {
                    // Unlike the connection counts, this delegate reads _focus each time it is
                    // called. The figure is ReloadTime plus the node's MaxPackTime, rounded by
                    // Rounding.R2 before formatting.
                    return CramReconfigureTab._locFile.Format("Segment_PackerConfig_ReloadTime", "Time between shots at 100% packing: <<{0}s>>",  Rounding.R2(_focus.ReloadTime + _focus.Node.Stats.MaxPackTime ));
                })) );
            CreateSpace( 0);
            CreateStandardSegment()
                .AddInterpretter(StringDisplay.Quick(CramReconfigureTab._locFile.Get("Segment_PackerConfig_OnlyOwnAddons", "Automatic refit only changes pellets not borrowed from another cannon.\nIt does take sharing into account when choosing slots with\nlow connection counts for the cheapest addons.", true)
                ));
            CreateSpace( 20);
        }

        /// <summary>
        /// A new Content is built on every read, pairing the localised title and tooltip with the
        /// fixed id "cramReconfigure".
        /// </summary>
        public override Content Name
        {
            get
            {
                return new Content( CramReconfigureTab._locFile
                    .Get("Section_CramReconfigure", "Reconfigure loadout", true),  new ToolTip(CramReconfigureTab._locFile
                    .Get("Section_CramReconfigure_Tip", "Reconfigure the loaders and payload", true)
                    , 200f),"cramReconfigure");
            }
        }

        /// <summary>
        /// Static, so every instance of this tab shares the one localisation file, which is loaded
        /// when the class is first used.
        /// </summary>
        public static ILocFile _locFile = Localisation
            .Loc.GetFile("Weapons_CramTab");

        private readonly SeltaVel.Ui.Layouts.DropDowns.DropDownMenuAlt<AimingArcType> _AimingArcTypeMenu;
    }
}
