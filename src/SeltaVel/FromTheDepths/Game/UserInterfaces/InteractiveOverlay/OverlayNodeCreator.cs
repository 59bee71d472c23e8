/*
 * Builds trees of OverlayNode menu entries for the interactive overlay, with a Create overload for
 * each kind of subject: a transform for the player's own menu, a construct, or a force. Each head
 * node carries delegates (GetFocusPosition, IsOk and sometimes GetReplacement) that capture the
 * subject and are evaluated only when the overlay invokes them, not while the tree is built.
 * Construct menus split on team: friendly constructs get control menus shaped by the block stores
 * they contain, and enemy ones get targeting and info entries. Both kinds gain designer actions in
 * designer or custom-battle instances. A friendly construct's head and an out-of-play force's head
 * each build the other through GetReplacement.
 */
using UnityEngine;

using System;
using System.Linq;
using Localisation = SeltaVel.Localisation.Loc;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ftd.Constructs.UI;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Localisation;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces.InteractiveOverlay
{
    public static class OverlayNodeCreator
    {
        /// <summary>
        /// Localisation file shared by every menu built here; each label is fetched by key, with
        /// the English text passed alongside it.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Game_FleetForceControlInterfaces_OverlayNodeCreator");

        /// <summary>
        /// Root menu for the player. IsOk tests the transform against null, and with Unity's
        /// overloaded equality a destroyed transform also compares equal to null.
        /// </summary>
        public static OverlayNode Create(Transform head)
        {
            var head_node = new OverlayNode()
            {
                GetFocusPosition = () => head.position,
                IsOk = () => head != null
            };

            // LargeNode group that only holds the three GUI launchers below. The bracketed letters
            // in the labels are plain text, and no key binding is set up here.
            var tactics = head_node.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Tactics", "Tactics", true), LargeNode = true });
            tactics.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Map", "Map [m]", true), Action = () => Planets.Map.WorldMap.Instance.ActivateGui(SeltaVel.Ui.Displayer.GuiActivateType.ByScript) });
            tactics.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Strategic", "Strategic [e]", true), Action = () => FleetControlGUI.Instance.ActivateGui(SeltaVel.Ui.Displayer.GuiActivateType.ByScript) });
            // A new AiControlUi, and on the next entry a new CharacterSheetUi, is constructed on
            // every click rather than reused.
            tactics.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_AiControl", "AI Control [c]", true), Action = () => (new AiControlUi(new AiControl())).ActivateGui(SeltaVel.Ui.Displayer.GuiActivateType.ByScript) });


            head_node.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_CharSheet", "Char. Sheet [z]", true), Action = () => (new SeltaVel.Ftd.Avatar.Skills.CharacterSheetUi(new Ftd.Avatar.Skills.CharacterSheet())).ActivateGui(SeltaVel.Ui.Displayer.GuiActivateType.ByScript) });

            // The force is looked up once, when the menu is built. If the player has none at that
            // moment, the spawn entry is left out entirely, while its IsOk rechecks play
            // permission each time it is evaluated.
            var force = SeltaVel.Ftd.Avatar.ClientInterface.GetInterface().Get_I_world_cMovement().GetForce();
            if (force != null)
            {
                head_node.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_SpawnVehicle", "Spawn vehicle!", true), Action = () => ForcePlayingAndPulling.PlayForce(force, PlayPullRequestSource.Player), IsOk = () => ForceManager.Instance.CanIPlayForce(force) == enumForcePlayPermission.OK });
            }


            return head_node;
        }

        /// <summary>
        /// Dispatches on team and returns null for a null construct, so callers must handle a
        /// missing menu.
        /// </summary>
        public static OverlayNode Create(IMainConstructBlock C)
        {
            if (C == null)
                return null;

            if (C.GetTeam() == GAME_STATE.MyTeam)
                return CreateFriendlyConstructable(C);
            else
                return CreateEnemyConstructable(C);
        }

        /// <summary>
        /// Menu for a construct not on the player's team. IsOk only tests for null, and focus
        /// follows the construct's centre of mass.
        /// </summary>
        public static OverlayNode CreateEnemyConstructable(IMainConstructBlock C)
        {
            var head = new OverlayNode()
            {
                GetFocusPosition = () => C.PartPhysicsRestricted.TotalMassInterface.GCOM,
                IsOk = () => C != null,
                C = C
            };

            // Hands C to AllFriendlyUnitsTargetThis when clicked.
            head.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_AllTarget", "All Target!", true), Action = () => AllFriendlyUnitsTargetThis(C) });
            // The as-cast yields null when C is an IMainConstructBlock that is not a
            // MainConstruct.
            head.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_InfoGui", "Info GUI", true), Action = () => (new ConstructableInfoUi(new ConstructInfo(C as MainConstruct))).ActivateGui(SeltaVel.Ui.Displayer.GuiActivateType.ByScript) });

            // Same designer submenu as friendly constructs get, appended after the two entries
            // above.
            if (Ftd.Planets.Instances.InstanceSpecification.i.Header.IsDesignerOrCustomBattle)
                DesignerActions(C, head);

            return head;
        }

        /// <summary>
        /// Filters the global constructables list by comparing each one's team with the player's
        /// team, so only the player's units receive C as a prioritised target.
        /// </summary>
        public static void AllFriendlyUnitsTargetThis(IMainConstructBlock C)
        {
            foreach (var unit in StaticConstructablesManager.constructables.Where(t => t.GetTeam() == GAME_STATE.MyTeam))
            {
                //Makes the AI consider the designated thing as the prefered target
                AITargetControl.Instance.MakePrioritisedTarget(unit, C);

            }
        }

        /// <summary>
        /// Menu for a force that is out of play. IsOk holds only while the force exists, is not
        /// deleted and is in the OutOfPlay state. GetReplacement reads f.C at the moment it is
        /// called, so it builds the construct menu for whatever construct the force has then.
        /// </summary>
        public static OverlayNode Create(Force f)
        {
            if (f == null)
                return null;

            var head = new OverlayNode()
            {
                GetFocusPosition = () => f.GetGamePositionOfForce(),
                IsOk = () => f != null && !f.Deleted && f.State == enumForceState.OutOfPlay,
                GetReplacement = () => Create(f.C),
                f = f
            };

            // Unlike the friendly construct menu, Play and Warp recheck their conditions through
            // IsOk on every evaluation instead of being filtered once at build time.
            head.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Play", "Play!", true), IsOk = () => ForceManager.Instance.CanIPlayForce(f) == enumForcePlayPermission.OK, Action = () => ForcePlayingAndPulling.PlayForce(f, PlayPullRequestSource.Player) });
            head.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Warp", "Warp!", true), IsOk = () => f.GetWarpOptions() != enumWarpOptions.none, Action = () => f.TeleportingToThisForce() });
            // Order matters: the fleet GUI is opened first, then the force is added to the
            // selection, and finally the view switches to the force category with the old category
            // wiped.
            head.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_FullGui", "Full Gui", true), Action = () => { FleetControlGUI.Instance.ActivateGui(SeltaVel.Ui.Displayer.GuiActivateType.ByScript); FFSelection.data.AddToSelectedForces(f, SeltaVel.Core.Enumerations.AdditionType.Add); FFSelection.data.ChangeView(enumForceFleetView.force, ViewChange.WipeOldCategory); } });

            return head;
        }


        /// <summary>
        /// The force is captured once here for GetReplacement, while the entries below call
        /// C.GetForce() again each time they run. IsOk fails once the construct is null or
        /// Destroyed.
        /// </summary>
        private static OverlayNode CreateFriendlyConstructable(IMainConstructBlock C)
        {
            var force = C.GetForce();
            var head = new OverlayNode()
            {
                GetFocusPosition = () => C.PartPhysicsRestricted.TotalMassInterface.GCOM,
                IsOk = () => C != null && !C.Destroyed,
                GetReplacement = () => Create(force),
                C = C
            };

            // Warp and Pull are decided once, when the menu is built, so they reflect the state at
            // the time the menu opened and are not rechecked later.
            if (C.GetForce().GetWarpOptions() != enumWarpOptions.none)
            {
                head.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Warp", "Warp!", true), Action = () => C.GetForce().TeleportingToThisForce() });
            }

            if (ForceManager.Instance.CanIPullForce(C.GetForce()) == enumForcePullPermission.OK)
            {
                head.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Pull", "Pull!", true), Action = () => ForcePlayingAndPulling.PullForce(C.GetForce(), PlayPullRequestSource.Player) });
            }

            if (Ftd.Planets.Instances.InstanceSpecification.i.Header.IsDesignerOrCustomBattle)
                DesignerActions(C, head);


            // Only the first mainframe, Blocks[0], drives the AI submenu, and any further
            // mainframes are ignored. Each mode entry highlights when the AI is in that movement
            // mode. Combat is hidden unless the node supports the Combat mode.
            if (C.iBlockTypeStorage.MainframeStore.Count > 0)
            {
                var ai = C.iBlockTypeStorage.MainframeStore.Blocks[0];
                var ai_move = head.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Ai", "AI", true), IsOk = () => ai != null, LargeNode = true });
                ai_move.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Off", "Off", true), Action = () => ai.Node.Master.SetOff(), IsHighlighted = () => ai.Node.IsInMode(SeltaVel.Ai.MovementType.Stop) });
                ai_move.AddSubNode(new OverlayNode() { IsOk = () => ai.Node.HasMode(SeltaVel.Ai.MovementType.Combat), Description = _locFile.Get("Node_Combat", "Combat", true), Action = () => ai.Node.Master.SetAutomatic(), IsHighlighted = () => ai.Node.IsInMode(SeltaVel.Ai.MovementType.Combat) });
                ai_move.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_FleetMove", "Fleet Move", true), Action = () => ai.Node.Master.SetFleetMove(), IsHighlighted = () => ai.Node.IsInMode(SeltaVel.Ai.MovementType.FleetMove) });
                // FnDescription is evaluated on demand, so the label follows AttackSalvage, which
                // is read here as a condition and flipped through Toggle().
                ai_move.AddSubNode(new OverlayNode() { FnDescription = () => ai.Pack.AttackSalvage ? _locFile.Get("N_AttackingSalvage", "Attacking Salvage", true) : _locFile.Get("Node_IgnoringSalvage", "Ignoring Salvage", true), Action = () => ai.Pack.AttackSalvage.Toggle(), IsHighlighted = () => ai.Pack.AttackSalvage });
            }

            // Other is always added, and it is never empty because the Aux group below is always
            // attached to it.
            var other = head.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Other", "Other", true) });

            if (C.iBlockTypeStorage.BalloonStore.Count > 0)
            {
                var balloons = other.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Balloons", "Balloons", true) });
                balloons.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Deploy", "Deploy", true), Action = () => C.InteractionRestricted.DeployAllBalloons() });
                balloons.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Sever", "Sever", true), Action = () => C.InteractionRestricted.SeverAllBalloons() });
            }

            if (C.iBlockTypeStorage.MissileLaunchPadStore.Count > 0)
            {
                var missiles = other.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Missiles", "Missiles", true) });
                missiles.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_EquipExp", "Equip Exp.", true), Action = () => C.InteractionRestricted.EquipWarheadType(SeltaVel.Ftd.Missiles.Components.enumMissileComponentType.Explosive) });
                missiles.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_EquipFrag", "Equip Frag.", true), Action = () => C.InteractionRestricted.EquipWarheadType(SeltaVel.Ftd.Missiles.Components.enumMissileComponentType.Fragmentation) });

                var frag_cone = missiles.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_FragCone", "Frag. Cone", true), LargeNode = true });
                // Fixed cone-angle presets applied to the whole construct. These labels are
                // literal strings and are not localised.
                frag_cone.AddSubNode(new OverlayNode() { Description = "0°", Action = () => C.InteractionRestricted.SetFragConeAngle(0) });
                frag_cone.AddSubNode(new OverlayNode() { Description = "10°", Action = () => C.InteractionRestricted.SetFragConeAngle(10f) });
                frag_cone.AddSubNode(new OverlayNode() { Description = "20°", Action = () => C.InteractionRestricted.SetFragConeAngle(20f) });
                frag_cone.AddSubNode(new OverlayNode() { Description = "40°", Action = () => C.InteractionRestricted.SetFragConeAngle(40f) });
                frag_cone.AddSubNode(new OverlayNode() { Description = "80°", Action = () => C.InteractionRestricted.SetFragConeAngle(80f) });
            }

            if (C.iBlockTypeStorage.ResourceGathererStore.Count > 0)
            {
                var gatherers = other.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Gatherers", "Gatherers", true) });
                // Off highlights only when no gatherer is on, and On only when none is off. For
                // example, with 3 gatherers of which 2 are on, the on-count is 2 and the off-count
                // is 1, so neither entry is highlighted.
                gatherers.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Gatherers_Off", "Off", true), IsHighlighted = () => C.iBlockTypeStorage.ResourceGathererStore.Blocks.Count(t => t.OnOffData.On) == 0, Action = () => C.iBlockTypeStorage.ResourceGathererStore.Blocks.ForEach(t => t.SetOnOff(false)) });
                gatherers.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Gatherers_On", "On", true), IsHighlighted = () => C.iBlockTypeStorage.ResourceGathererStore.Blocks.Count(t => t.OnOffData.Off) == 0, Action = () => C.iBlockTypeStorage.ResourceGathererStore.Blocks.ForEach(t => t.SetOnOff(true)) });
            }


            if (C.iBlockTypeStorage.ShieldProjectorStore.Count > 0)
            {
                var shields = other.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Shields", "Shields", true) });
                // Each entry highlights only when every projector already has that type. A mix of
                // types highlights neither entry.
                shields.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Shields_Off", "Off", true), Action = () => C.InteractionRestricted.SetShieldsMode(enumShieldType.none), IsHighlighted = () => C.iBlockTypeStorage.ShieldProjectorStore.Blocks.Count(t => t.ShieldData.Type != enumShieldType.none) == 0 });
                shields.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Shields_Reflect", "Reflect", true), Action = () => C.InteractionRestricted.SetShieldsMode(enumShieldType.multipurpose), IsHighlighted = () => C.iBlockTypeStorage.ShieldProjectorStore.Blocks.Count(t => t.ShieldData.Type != enumShieldType.multipurpose) == 0 });
            }


            if (C.iBlockTypeStorage.FuelRefineryStore.Count > 0)
            {
                var processing = other.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Processing", "Processing", true) });

                if (C.iBlockTypeStorage.FuelRefineryStore.Count > 0)
                {
                    var oil = processing.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Oil", "Oil", true) });
                    // Oil production is switched through FleetForceChangeSync for the construct's
                    // current force, and the highlight reads that force's
                    // ZENLELIX.FuelProductionOnOff flag.
                    oil.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Oil_Off", "Off", true), IsHighlighted = () => !C.GetForce().ZENLELIX.FuelProductionOnOff, Action = () => FleetForceChangeSync.Instance.ChangeFuelProcessingOnOff(C.GetForce(), false) });
                    oil.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Oil_On", "On", true), IsHighlighted = () => C.GetForce().ZENLELIX.FuelProductionOnOff, Action = () => FleetForceChangeSync.Instance.ChangeFuelProcessingOnOff(C.GetForce(), true) });
                }
            }


            var aux = other.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Aux", "Aux.", true) });

            aux.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_InfoGui", "Info GUI", true), Action = () => (new ConstructableInfoUi(new ConstructInfo(C as MainConstruct))).ActivateGui(SeltaVel.Ui.Displayer.GuiActivateType.ByScript) });

            // Build appears only when the instance's build mode rules are Enabled and the force
            // does not carry the ResourceIsSeparate limitation.
            if (Ftd.Planets.Instances.InstanceSpecification.i.Header.CommonSettings.BuildModeRules == Ftd.Planets.Instances.Headers.BuildModeRules.Enabled)
            {
                if(!C.GetForce().ControlLimitations.HasAFlagNoGarbage(ControlLimitations.ResourceIsSeparate))
                {
                    aux.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Build", "Build", true), Action = () =>
                    {
                        // Starts the remote build on this construct before closing all open UIs.
                        SeltaVel.Ftd.Avatar.ClientInterface.GetInterface().Get_I_world_cBuild().RemoteCallToStartBuildOnThisConstructable(C as AllConstruct);
                        SeltaVel.Ui.Displayer.GuiDisplayer.GetSingleton().CloseAllUis();
                    } });
                    // Retrofit is offered only when the game is neither a network server nor a
                    // client.
                    if (!SeltaVel.Core.Net.IsServer && !SeltaVel.Core.Net.IsClient)
                    {
                        aux.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Retrofit", "Retrofit", true), Action = () => (new Ftd.Game.Retrofit.RetrofitUi(new Ftd.Game.Retrofit.RetrofitOptions(C.GetForce()))).ActivateGui(SeltaVel.Ui.Displayer.GuiActivateType.ByScript) });
                    }
                }
            }
            return head;
        }

        /// <summary>
        /// Appends a Designer Mode submenu to the given parent. Kill needs ConfirmClicks = 2 before
        /// its action runs, and the Refill group holds one entry per resource.
        /// </summary>
        private static void DesignerActions(IMainConstructBlock C, OverlayNode parent)
        {
            var designer_mode = parent.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_DesignerMode", "Designer Mode", true) });
            designer_mode.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_RepairAll", "Repair All", true), Action = () => C.InteractionRestricted.RepairAll() });
            designer_mode.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Kill", "Kill", true), Action = () => C.InteractionRestricted.KillConstruct(), ConfirmClicks = 2 });
            var refill = designer_mode.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Refill", "Refill", true) });
            refill.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_ApsShells", "APS Shells", true), Action = () => C.InteractionRestricted.RefillAPS() });
            refill.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Energy", "Energy", true), Action = () => C.InteractionRestricted.RefillEnergy() });
            refill.AddSubNode(new OverlayNode() { Description = _locFile.Get("Node_Material", "Material", true), Action = () => C.InteractionRestricted.RefillMaterial() });
        }

    }
}
