/*
 * Holds the settings that link a modded block into a connected group of components, and draws
 * editor controls for them. The constructor gives every setting a default. Copy builds a new
 * instance for duplication. GuiEditor draws one control per setting and writes each returned value
 * back onto the instance. The 32 spread permissions are shown only when the group reference
 * resolves through Configured.i.ItemGroups, because their labels come from that group's connection
 * type names. ViewTheseOptions is stored here, but the owning item code editor reads it to decide
 * whether GuiEditor runs.
 */
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;

namespace SeltaVel.Modding.Types
{
    public class ItemCodeComponentGroupDefinition
    {
        public static ILocFile _locFile;

        /// <summary>
        /// Runs once, before the type is first used, so every instance and editor call shares one
        /// localisation file for labels and tips.
        /// </summary>
        static ItemCodeComponentGroupDefinition()
        {
            _locFile = Loc.GetFile("Modding_Types_ItemCodeComponentGroupDefinition");
        }

        public ReferenceToComponentId BlockGroupReference { get; set; }

        public bool ViewTheseOptions { get; set; }

        public bool MatchCoreBlockOrientation { get; set; }

        public DirectionalChoices ReceiveDirections { get; set; }

        public DirectionalChoices SendDirections { get; set; }

        public Vector3i ExtraRightUpForwardElementJumps { get; set; }

        public Vector3i ExtraLeftDownBackElementJumps { get; set; }

        /// <summary>
        /// One flag per connection type of the linked group, indexed like that group's
        /// ConnectionTypeNames; true means this component connects to components of that type.
        /// </summary>
        public bool[] SpreadToTypePermissions { get; set; }

        public ItemCodeComponentGroupDefinition()
        {
            // Starts with 32 false flags, so a new component connects to no type until toggled;
            // the loop in GuiEditor relies on this length.
            this.SpreadToTypePermissions = new bool[32];
            this.BlockGroupReference = new ReferenceToComponentId();
            this.ExtraRightUpForwardElementJumps = Vector3i.zero;
            this.ExtraLeftDownBackElementJumps = Vector3i.zero;
            this.ReceiveDirections = new DirectionalChoices();
            this.SendDirections = new DirectionalChoices();
        }

        public ItemCodeComponentGroupDefinition Copy()
        {
            // The permission array is duplicated element by element, so toggling a flag on the
            // copy leaves the original's flags unchanged.
            bool[] spreadToTypePermissions = new bool[this.SpreadToTypePermissions.Length];
            this.SpreadToTypePermissions.CopyTo(spreadToTypePermissions, 0);
            return new ItemCodeComponentGroupDefinition
            {
                BlockGroupReference = this.BlockGroupReference.Copy(),
                ViewTheseOptions = this.ViewTheseOptions,
                MatchCoreBlockOrientation = this.MatchCoreBlockOrientation,
                ReceiveDirections = this.ReceiveDirections.Copy(),
                SendDirections = this.SendDirections.Copy(),
                ExtraRightUpForwardElementJumps = this.ExtraRightUpForwardElementJumps,
                ExtraLeftDownBackElementJumps = this.ExtraLeftDownBackElementJumps,
                SpreadToTypePermissions = spreadToTypePermissions
            };
        }

        public void GuiEditor()
        {
            // The displayer shows the current reference; the first delegate stores a newly picked
            // id, and the second clears the reference.
            MapEditorGuiCommon.GuidDisplayer(_locFile.Get("Display_ItemGroupTypeIdentifier", "Item group type identifier", true), BlockGroupReference.Reference, true, delegate(ComponentId t)
            {
                BlockGroupReference.Reference = t;
            }, new ToolTip(_locFile.Get("Display_ItemGroupTypeIdentifier_Tip", "This is where blocks are linked together into component sets. This affects the code for checking connected neighbours and the building mode code for placing connection pegs.", true), 200f), delegate()
            {
                BlockGroupReference.ClearReference();
            });
            MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_ReceiveConnections", "Receive connections from these directions", true), new ToolTip(_locFile.Get("Header_ReceiveConnections_Tip", "Other blocks from this group can spread their connection into this block from the selected sides of this block", true), 200f));
            this.ReceiveDirections.GuiEditor(_locFile.Get("GUI_ReceiveConnections", "Receive connections from: {0}", true));
            MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_ConnectionsIn", "Send out connections in these directions", true), new ToolTip(_locFile.Get("Header_ConnectionsIn_Tip", "This block with connect to other blocks in this group through its selected sides.", true), 200f));
            this.SendDirections.GuiEditor(_locFile.Get("GUI_Send", "Send out connections: {0}", true));
            // BoolEditor returns the toggle's state, which is written back on every draw.
            this.MatchCoreBlockOrientation = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_AutofaceIn", "Autoface in the same direction as master block", true), this.MatchCoreBlockOrientation, _locFile.Get("Toggle_AutofaceIn_Tip", "If true... when this block is connected to it will rotate to face the same way as the master block", true));
            MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_ConnectionInformation", "Connection information (displays only if you select an item group)", true), new ToolTip(_locFile.Get("Header_ConnectionInformation_Tip", "Link to the correct item group so that the UI displays the correct information for you", true), 200f));
            bool found;
            // Only a non-null result from the lookup shows the permission toggles; otherwise the
            // stored flags stay as they are and are not drawn.
            ItemGroupDefinition itemGroupDefinition = Configured.i.ItemGroups.Find(this.BlockGroupReference.Reference, out found);
            if (itemGroupDefinition != null)
            {
                // The count is fixed at 32, so SpreadToTypePermissions and the group's
                // ConnectionTypeNames must each hold at least 32 entries.
                for (int i = 0; i < 32; i++)
                {
                    this.SpreadToTypePermissions[i] = MapEditorGuiCommon.BoolEditor(itemGroupDefinition.ConnectionTypeNames[i], this.SpreadToTypePermissions[i], new ToolTip(_locFile.Get("Tip_ToggleIsSelectedThisComponent", "If the toggle is selected this component will connect to components of this type", true), 200f));
                }
            }
            // Each setter delegate writes one axis into the local vector3i, and the local is
            // stored back after all three axes. The step delegates return the value one lower or
            // higher. The clamp bounds it to 0..10, so 12 becomes 10 and -1 becomes 0. The
            // setter's int cast truncates, so 2.7 gives 2.
            Vector3i vector3i = this.ExtraRightUpForwardElementJumps;
            MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_ExtraJumpsRight", "Extra jumps when connecting Right", true), (float)vector3i.x, 0f, (float t) => t = t - 1f, (float t) => t = t + 1f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, 10f), delegate(float t)
            {
                vector3i.x = (int)t;
            }, new ToolTip(_locFile.Get("Option_ExtraJumpsRight_Tip", "0 is the block next door.", true), 200f), false);
            MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_ExtraJumpsUp", "Extra jumps when connecting Up", true), (float)vector3i.y, 0f, (float t) => t = t - 1f, (float t) => t = t + 1f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, 10f), delegate(float t)
            {
                vector3i.y = (int)t;
            }, new ToolTip(_locFile.Get("Option_ExtraJumpsUp_Tip", "0 is the block next door.", true), 200f), false);
            MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_ExtraJumpsForward", "Extra jumps when connecting Forward", true), (float)vector3i.z, 0f, (float t) => t = t - 1f, (float t) => t = t + 1f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, 10f), delegate(float t)
            {
                vector3i.z = (int)t;
            }, new ToolTip(_locFile.Get("Option_ExtraJumpsForward_Tip", "0 is the block next door.", true), 200f), false);
            // Writes the right, up and forward counts back before the local is reused for the
            // opposite directions.
            this.ExtraRightUpForwardElementJumps = vector3i;
            // Order matters: the lambdas capture the variable vector3i, not its value, so the
            // first three setters must have run before this reassignment for their edits to reach
            // ExtraRightUpForwardElementJumps.
            vector3i = this.ExtraLeftDownBackElementJumps;
            MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_ExtraJumpsLeft", "Extra jumps when connecting Left", true), (float)vector3i.x, 0f, (float t) => t = t - 1f, (float t) => t = t + 1f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, 10f), delegate(float t)
            {
                vector3i.x = (int)t;
            }, new ToolTip(_locFile.Get("Option_ExtraJumpsLeft_Tip", "0 is the block next door.", true), 200f), false);
            MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_ExtraJumpsDown", "Extra jumps when connecting Down", true), (float)vector3i.y, 0f, (float t) => t = t - 1f, (float t) => t = t + 1f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, 10f), delegate(float t)
            {
                vector3i.y = (int)t;
            }, new ToolTip(_locFile.Get("Option_ExtraJumpsDown_Tip", "0 is the block next door.", true), 200f), false);
            MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_ExtraJumpsBack", "Extra jumps when connecting Back", true), (float)vector3i.z, 0f, (float t) => t = t - 1f, (float t) => t = t + 1f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, 0f, 10f), delegate(float t)
            {
                vector3i.z = (int)t;
            }, new ToolTip(_locFile.Get("Option_ExtraJumpsBack_Tip", "0 is the block next door.", true), 200f), false);
            // Stores the edited left, down and back counts, mirroring the earlier write-back.
            this.ExtraLeftDownBackElementJumps = vector3i;
        }
    }
}
