/*
 * Edits the world's unlock list across three panels. A selector lists the unlocks, an editor
 * changes the selected unlock's texts, condition and targets, and a third panel edits the selected
 * target; a panel is drawn only when its selection exists. Dropdowns built in the constructor
 * write directly into the selected WorldUnlock or UnlockTarget through their select delegates.
 * Choosing another unlock clears the selected target through the _selectedUnlock property. The
 * unlock list is applied to its targets once every 101 update calls, and the base-class SO must be
 * set before GUIEntry runs, because the panel and scroll styles come from it.
 */
using SeltaVel.Core.Id;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Ftd.Maps.Editors;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Unlocks;
using SeltaVel.Localisation;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using UnityEngine;
using System;

namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
    public class MapEditorUnlocks : MapEditorSubGUI
    {
        public MapEditorUnlocks()
        {
            // The three panel rectangles come from _s, while the name and description text box
            // styles are taken from the faction setup layout in _ss.
            this._s = LazyLoader.MapEditor_Unlocks.Get();
            this._ss = LazyLoader.MapEditor_FactionSetup.Get();

            // Each item pairs a test that marks it as selected for the unlock shown with a setter
            // that changes only CheckType. FirstArgument and FirstObjectId are left untouched, so
            // after a switch the old value is read under the new meaning.
            DDM_CheckType = new DropDownMenu<WorldUnlock>();
            DDM_CheckType.SetItems(new DropDownMenuItem<WorldUnlock>
            {
                Name = _locFile.Get("DropDown_PlayerExperienceLevel", "Player experience level"),

                ToolTip = _locFile.Get("DropDown_PlayerExperienceLevel_Tip", "Unlock is achieved when player reaches this level or higher"),

                IsSelectedFunction = (WorldUnlock t) => t.CheckType == UnlockCheckType.ExperienceLevel,

                SelectFn = (WorldUnlock t) => t.CheckType = UnlockCheckType.ExperienceLevel
            },
            new DropDownMenuItem<WorldUnlock>
            {
                Name = _locFile.Get("DropDown_MissionCompleted", "Mission Completed"),

                ToolTip = _locFile.Get("DropDown_MissionCompleted_Tip", "Unlock is achieved when this faction story mission is completed"),

                IsSelectedFunction = (WorldUnlock t) => t.CheckType == UnlockCheckType.MissionCompletion,

                SelectFn = (WorldUnlock t) => t.CheckType = UnlockCheckType.MissionCompletion
            },
            new DropDownMenuItem<WorldUnlock>
            {
                Name = _locFile.Get("DropDown_PermanentlyLocked", "Permanently locked"),

                ToolTip = _locFile.Get("DropDown_PermanentlyLocked_Tip", "Unlock can never be achieved"),

                IsSelectedFunction = (WorldUnlock t) => t.CheckType == UnlockCheckType.PermanentlyLocked,

                SelectFn = (WorldUnlock t) => t.CheckType = UnlockCheckType.PermanentlyLocked
            });


            // Block is the only target type offered, so a target edited here can only be switched
            // to Block.
            DDM_TargetType = new DropDownMenu<UnlockTarget>();
            DDM_TargetType.SetItems(new DropDownMenuItem<UnlockTarget>
            {
                Name = _locFile.Get("DropDown_Block", "Block"),

                ToolTip = _locFile.Get("DropDown_Block_Tip", "A specific block is locked"),

                IsSelectedFunction = (UnlockTarget t) => t.TargetType == UnlockTargetType.Block,

                SelectFn = (UnlockTarget t) => t.TargetType = UnlockTargetType.Block
            });

            DDM_BlockSelect = new DropDownMenu<UnlockTarget>();
            // Builds one option per component of the configured modification container. The array
            // is indexed like the container, so the slots for null or non-block items stay null.
            ModificationComponentContainerItem container = ((AssetHolder)Configured.i).Get<ModificationComponentContainerItem>();
            DropDownMenuItem<UnlockTarget>[] blockOptions = new DropDownMenuItem<UnlockTarget>[container.ComponentCount];
            for (int k = 0; k < container.ComponentCount; k++)
            {
                // item is declared inside the loop body, so each lambda below captures its own
                // component rather than the last one.
                ItemDefinition item = container.Components[k];
                if (item != null && item.ItemType == enumItemType.block)
                {
                    // A target stores its block as the GUID in string form, and an option counts
                    // as selected only when the strings match exactly.
                    blockOptions[k] = new DropDownMenuItem<UnlockTarget>
                    {
                        Name = item.ComponentId.Name,

                        ToolTip = item.Description.ToString(),

                        IsSelectedFunction = (UnlockTarget t) => t.FirstString == item.ComponentId.Guid.ToString(),

                        SelectFn = (UnlockTarget t) => t.FirstString = item.ComponentId.Guid.ToString()
                    };
                }
            }
            DDM_BlockSelect.SetItems(blockOptions);
            // Built once here and built again in OnGuiActive.
            DDM_Factions = CommonDropDownMenus.FactionDropDown(false);
        }

        /// <summary>
        /// Nothing is released or reset when the panel is hidden.
        /// </summary>
        public override void NotInUse()
        {
        }

        public override void OnGuiActive()
        {
            // The faction dropdown is built again each time the panel becomes active, instead of
            // reusing the one built in the constructor.
            this.DDM_Factions = CommonDropDownMenus.FactionDropDown(false);
        }

        /// <summary>
        /// Throttles ApplyToTargets. _count rises by one per call, and only the call that takes it
        /// to 101 applies the unlocks and resets it, so from a fresh start the 101st, 202nd and
        /// 303rd calls apply.
        /// </summary>
        public override void RegularUpdateEntry()
        {
            this._count++;
            if (this._count > 100)
            {
                this._count = 0;
                WorldSpecification.i.Unlocks.ApplyToTargets();
            }
        }

        public override void GUIEntry()
        {
            // The selector is always drawn. Deleting the unlock inside Gui_EditUnlock clears both
            // selections, so the target check that follows then skips the target editor.
            this.Gui_SelectUnlock();
            if (this._selectedUnlock != null)
            {
                this.Gui_EditUnlock();
            }
            if (this._selectedTarget != null)
            {
                this.Gui_EditTarget();
            }
        }

        /// <summary>
        /// Always assign through this property. Its setter drops the selected target, so the target
        /// editor never shows a target that belongs to a different unlock.
        /// </summary>
        private WorldUnlock _selectedUnlock
        {
            get
            {
                return this.__selectedUnlock;
            }
            set
            {
                this._selectedTarget = null;
                this.__selectedUnlock = value;
            }
        }

        private void Gui_SelectUnlock()
        {
            GUILayout.BeginArea(S.Unscale(this._s.R_SelectPanel), new GUIContent(_locFile.Get("Area_UnlockSelector", "Unlock Selector")), this.SO.STYLE_Panel);
            this._selectScroll = GUILayout.BeginScrollView(this._selectScroll, this.SO.STYLE_ScrollView);
            foreach (WorldUnlock worldUnlock in WorldSpecification.i.Unlocks.Unlocks)
            {
                // Compares references; clicking the entry that is already selected clears the
                // selection.
                bool isSelected = this._selectedUnlock == worldUnlock;
                if (MapEditorGuiCommon.ObjectForSelection(worldUnlock.Name, new ToolTip(worldUnlock.UnlockNotes), isSelected, false, false))
                {
                    this._selectedUnlock = (isSelected ? null : worldUnlock);
                }
            }
            if (MapEditorGuiCommon.NewButton(_locFile.Get("Button_NewUnlock", "Add a new unlock"), new ToolTip(_locFile.Get("Button_NewUnlock_Tip", "Adds a new unlock"))))
            {
                // The value returned by AddNew becomes the selection, which opens it in the unlock
                // editor at once.
                this._selectedUnlock = WorldSpecification.i.Unlocks.AddNew(new WorldUnlock());
            }
            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }

        private void Gui_EditUnlock()
        {
            GUILayout.BeginArea(S.Unscale(this._s.R_UnlockEditPanel), new GUIContent(_locFile.Get("Area_UnlockEditor", "Unlock Editor")), this.SO.STYLE_Panel);
            this._editScroll = GUILayout.BeginScrollView(this._editScroll, this.SO.STYLE_ScrollView);
            // TextField returns the edited text on each pass, and assigning it back is what stores
            // the user's typing.
            this._selectedUnlock.Name = GUILayout.TextField(this._selectedUnlock.Name, this._ss.STYLE_NameBox, new GUILayoutOption[0]);
            MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_WhatIsUnlocked", "Description of what is unlocked"), new ToolTip(_locFile.Get("Display_WhatIsUnlocked_Tip", "This discription will be displayed in the Character Sheet to allow the player to plan their next unlock.")));
            this._selectedUnlock.UnlockNotes = GUILayout.TextField(this._selectedUnlock.UnlockNotes, this._ss.STYLE_DescriptionBox, new GUILayoutOption[0]);
            MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_PreCompletionDescription", "Pre completion description"), new ToolTip(_locFile.Get("Display_PreCompletionDescription_Tip", "I.e. The admiralty WILL award you with a special gadget if you win the mission \"Sneak Attack\"")));
            this._selectedUnlock.PreCompletionDescription = GUILayout.TextField(this._selectedUnlock.PreCompletionDescription, this._ss.STYLE_DescriptionBox, new GUILayoutOption[0]);
            MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_PostCompletionDescription", "Post completion description"), new ToolTip(_locFile.Get("Display_PostCompletionDescription_Tip", "I.e. The admiralty HAVE awarded you with a Nuke for winning the mission \"Sneak Attack\"")));
            this._selectedUnlock.PostCompletionDescription = GUILayout.TextField(this._selectedUnlock.PostCompletionDescription, this._ss.STYLE_DescriptionBox, new GUILayoutOption[0]);
            GUILayout.Space(40f);
            MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_TypeOfUnlock", "Type of unlock"), new ToolTip(_locFile.Get("Display_TypeOfUnlock_Tip", "Select the type of unlock")));
            this.DDM_CheckType.List(this._selectedUnlock, false);
            // ExperienceLevel reads FirstArgument as a level and MissionCompletion reads it as a
            // mission number. PermanentlyLocked shows no argument editor.
            if (this._selectedUnlock.CheckType == UnlockCheckType.ExperienceLevel)
            {
                // Plus and minus step by 1, and the clamp delegate keeps the level between 0 and
                // 1000, so a typed 1500 becomes 1000.
                MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_ExperienceLevelRequirement", "Experience level requirement"), this._selectedUnlock.FirstArgument, 0, (float t) => t - 1f, (float t) => t + 1f, (StringToNumConversion s) => s.ReturnIfSuccess(1.0f), (float t) => Mathf.Clamp(t, 0f, 1000f), delegate (float t)
                {
                    this._selectedUnlock.FirstArgument = t;
                }, new ToolTip(_locFile.Get("Option_ExperienceLevelRequirement_Tip", "The experience level the player needs to have to unlock this Unlock"), 200), false);
            }
            else if (this._selectedUnlock.CheckType == UnlockCheckType.MissionCompletion)
            {
                MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_Mission", "Mission.."), new ToolTip(_locFile.Get("Display_Mission_Tip", "Select the mission number this unlock pertains to")));
                // Same editor as the level but clamped to 1 to 100: stepping down from mission 1
                // gives 0, which the clamp turns back into 1.
                MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_MissionNumber", "Mission number"), this._selectedUnlock.FirstArgument, 0, (float t) => t - 1f, (float t) => t + 1f, (StringToNumConversion s) => s.ReturnIfSuccess(1.0f), (float t) => Mathf.Clamp(t, 1f, 100f), delegate (float t)
                {
                    this._selectedUnlock.FirstArgument = t;
                }, new ToolTip(_locFile.Get("Option_MissionNumber_Tip", "The mission number the player must win to unlock the requirement"), 200), false);
                MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_Belongs", "Belongs to faction..."), new ToolTip(_locFile.Get("Display_Belongs_Tip", "Select the faction this unlock pertains to")));
                // The faction is kept in FirstObjectId, and an entry shows as selected when its id
                // equals the stored one.
                this.DDM_Factions.List((ObjectId t) => this._selectedUnlock.FirstObjectId == t, delegate (ObjectId t)
                {
                    this._selectedUnlock.FirstObjectId = t;
                }, Array.Empty<GUILayoutOption>());
            }
            GUILayout.Space(40f);
            MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_WhatIsLocked", "What is locked?"), new ToolTip(_locFile.Get("Display_WhatIsLocked_Tip", "Below you will find the list of things that are locked by this unlock")));
            // Lists this unlock's targets; clicking an entry toggles its selection, the same way
            // as in the unlock selector.
            foreach (UnlockTarget unlockTarget in this._selectedUnlock.Targets)
            {
                bool isSelected = this._selectedTarget == unlockTarget;
                if (MapEditorGuiCommon.ObjectForSelection(unlockTarget.Name, new ToolTip(""), isSelected, false, false))
                {
                    this._selectedTarget = (isSelected ? null : unlockTarget);
                }
            }
            if (MapEditorGuiCommon.NewButton(_locFile.Get("Button_Add", "Add another target"), new ToolTip(_locFile.Get("Button_Add_Tip", "Targets allow you to define what is actually locked behind this unlock"))))
            {
                // The new target is selected at once, which opens it in the target editor.
                this._selectedTarget = this._selectedUnlock.AddTarget(new UnlockTarget());
            }
            if (MapEditorGuiCommon.DeleteButton(_locFile.Get("Button_DeleteUnlock", "Delete Unlock"), new ToolTip(_locFile.Get("Button_DeleteUnlock_Tip", "Permanently delete this unlock"))))
            {
                // Removes the unlock from the world list and then clears the selection through the
                // property, which also drops the selected target.
                WorldSpecification.i.Unlocks.RemoveUnlock(this._selectedUnlock);
                this._selectedUnlock = null;
            }
            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }

        /// <summary>
        /// Reached only while _selectedTarget is set. It edits the target's name, its type and, for
        /// Block targets, which block is locked.
        /// </summary>
        private void Gui_EditTarget()
        {
            GUILayout.BeginArea(S.Unscale(this._s.R_TargetPanel), new GUIContent(_locFile.Get("Area_TargetEditor", "Target Editor")), this.SO.STYLE_Panel);

            this._targetScroll = GUILayout.BeginScrollView(this._targetScroll, this.SO.STYLE_ScrollView);
            this._selectedTarget.Name = GUILayout.TextField(this._selectedTarget.Name, this._ss.STYLE_NameBox, new GUILayoutOption[0]);
            MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_TypeOfObject", "Type of object that is locked..."), new ToolTip(_locFile.Get("Display_TypeOfObject_Tip", "Specify what sort of thing will be locked")));
            this.DDM_TargetType.List(this._selectedTarget, false);
            if (this._selectedTarget.TargetType == UnlockTargetType.Block)
            {
                MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_IsLocked", "Block that is locked..."), new ToolTip(_locFile.Get("Display_IsLocked_Tip", "Specify the block that is locked")));
                // Writes the chosen block's GUID string into FirstString.
                this.DDM_BlockSelect.List(this._selectedTarget, false);
            }
            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }

        public static ILocFile _locFile =
            Loc.GetFile("Maps_MapEditor_Unlocks");

        private SO_MapEditorUnlocks _s = null;
        private SO_MapEditorFactionSetup _ss = null;
        private DropDownMenu<WorldUnlock> DDM_CheckType = null;
        private DropDownMenu<UnlockTarget> DDM_TargetType = null;
        private DropDownMenuAlt<ObjectId> DDM_Factions = null;
        private DropDownMenu<UnlockTarget> DDM_BlockSelect = null;
        /// <summary>
        /// Set directly rather than through a property, and cleared whenever _selectedUnlock is
        /// assigned.
        /// </summary>
        private UnlockTarget _selectedTarget = null;

        /// <summary>
        /// Update-call counter for the ApplyToTargets throttle; it runs from 0 up to 101.
        /// </summary>
        private int _count = 0;

        /// <summary>
        /// Backing store for _selectedUnlock. Write it only through the property, so that the
        /// target selection is cleared too.
        /// </summary>
        private WorldUnlock __selectedUnlock = null;

        /// <summary>
        /// Scroll offsets for the selector, unlock editor and target editor panels, kept between
        /// GUI passes.
        /// </summary>
        private Vector2 _selectScroll = Vector2.zero;

        private Vector2 _editScroll = Vector2.zero;

        private Vector2 _targetScroll = Vector2.zero;
    }
}
