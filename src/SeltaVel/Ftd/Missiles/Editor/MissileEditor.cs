/*
 * Provides the missile design console for one launchpad. `MissileEditor` tracks the selected
 * component index and forwards type and slider changes to the launchpad's blueprint builder.
 * `MissileEditorUi` opens an edit/save window and a separate stats window, and rebuilds them
 * whenever the blueprint's component count changes. `SavePanel` lays out 30 shared save slots
 * twice, once as a save table and once as a load table.
 */
using SeltaVel.Ftd.Missiles.Components;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Editor
{
    public class MissileEditor
    {
        public readonly LaunchpadAbstract Launchpad;

        public SeltaVel.Ftd.Missiles.Blueprints.MissileBlueprint MissileBlueprint => Launchpad.MissileBlueprint;

        /// <summary>
        /// A value of -1 means nothing is selected, and `CurrentComponent` then yields null.
        /// </summary>
        public int SelectedIndex = -1;

        public SeltaVel.Ftd.Missiles.Components.MissileComponent CurrentComponent => GetComponent(SelectedIndex);

        public int ComponentCount => MissileBlueprint.Components.Count;

        public MissileEditor(LaunchpadAbstract launchpad)
        {
            Launchpad = launchpad;
        }

        public MissileComponent GetComponent(int index)
        {
            // Out-of-range indices give null rather than throwing, which is what makes the -1
            // selection safe to read.
            if (index < 0 || index >= ComponentCount)
            {
                return null;
            }

            return MissileBlueprint.Components[index];
        }

        public bool IsType(int index, enumMissileComponentType type)
        {
            // None matches every component. Any other type indexes the list directly, so the index
            // must be in range.
            if (type == enumMissileComponentType.None)
            {
                return true;
            }

            return MissileBlueprint.Components[index].componentType == type;
        }

        public void SetType(int componentIndex, enumMissileComponentType type)
        {
            // None and an unchanged type are both ignored. A real change rebuilds that slot and
            // selects it.
            if (type != enumMissileComponentType.None && !IsType(componentIndex, type))
            {
                Launchpad.BlueprintBuilder.SetComponent(componentIndex, type);
                SelectedIndex = componentIndex;
            }
        }

        public void MissileComponentSliderChanged()
        {
            // The builder is told which component's sliders moved through the current selection,
            // so the selection must be set first.
            Launchpad.BlueprintBuilder.ComponentSliderChanged(SelectedIndex);
        }
    }
    
    public class MissileEditorUi : ConsoleUi<MissileEditor>
    {
        public static ILocFile _locFile = Loc.GetFile("Missile_EditorUI");

        public MissileEditorUi(MissileEditor focus) : base(focus)
        {
        }

        /// <summary>
        /// The -1 value marks "not yet seen", so the first update only records the count and does
        /// not rebuild.
        /// </summary>
        private int _componentCount = -1;

        public override bool StillHasAValidSubject()
        {
            return _focus.Launchpad.IsNotDeleted;
        }

        public override void SetGuiSettings()
        {
            base.SetGuiSettings();
            GuiSettings.QGui = true;
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            var window = NewWindow(0, _locFile.Get("WindowTitle", "Missile Editor"), new ScaledRectangle(10f, 10f, 750f, 770f));
            window.DisplayTextPrompt = false;
            // The edit and save panels share the main window as tabs.
            window.SetMultipleTabs(new EditPanel(window, _focus, this), new SavePanel(window, _focus));

            // The stats window sits just right of the 750-wide main window, starting at x 770.
            var statsWindow = NewWindow(1, _locFile.Get("WindowTitle2", "Stats"), new ScaledRectangle(770f, 10f, 500f, 770f));
            statsWindow.DisplayTextPrompt = false;
            statsWindow.SetMultipleTabs(new StatPanel(statsWindow, _focus));

            // Only the main window is returned; the stats window is attached through `NewWindow`
            // with index 1.
            return window;
        }

        public override void WindowClosed(ConsoleWindow window)
        {
            base.WindowClosed(window);
        }

        public override void UpdateWhenActive(Core.Timing.ITimeStep t)
        {
            int componentCount = _focus.ComponentCount;
            // A rebuild happens only when the count changes after the first sample, such as when
            // components are added or removed.
            if (_componentCount != -1)
            {
                if (componentCount != _componentCount)
                {
                    TriggerRebuild();
                }
            }

            _componentCount = componentCount;
        }
    }

    public class SavePanel : SuperScreen<MissileEditor>
    {
        public static ILocFile _locFile = Loc.GetFile("Missile_SavePanel");
        
        public override Content Name => new Content(_locFile.Get("WindowTitle", "Save/Load"), new ToolTip(_locFile.Get("WindowTitle_Tip", "Save and load missile design"), 200f), "save");

        public SavePanel(ConsoleWindow window, MissileEditor focus) : base(window, focus)
        {
        }

        public override void Build()
        {
            CreateSpace();
            int count = 30;

            
            // The same slot objects back both tables, so a save shows up at once in the matching
            // load button.
            SaveSlot[] saveSlots = new SaveSlot[count];
            for (int i = 0; i < count; i++)
            {
                saveSlots[i] = new SaveSlot(i, _focus.Launchpad.BlueprintBuilder);
            }
            
            // Three columns with CeilToInt(30 / 3) = 10 rows.
            ScreenSegmentTable saveTableSegment = CreateTableSegment(3, Mathf.CeilToInt(count / 3f));
            saveTableSegment.SqueezeTable = false;
            saveTableSegment.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
            saveTableSegment.NameWhereApplicable = _locFile.Get("Table_Save", "SAVE");

            for (int j = 0; j < count; j++)
            {
                // The name callback writes the entered name into the builder's blueprint before
                // `Save` runs, so the slot stores the new name.
                saveTableSegment.AddInterpretter(new SubjectiveSaveMaker<SaveSlot>(saveSlots[j], M.m<SaveSlot>((I) => I.GetNameOfSlot()), M.m<SaveSlot>((I) => I.GetDefaultNameToSaveTo()), (I, s) => I.BlueprintBuilder.Blueprint.Name = s, (I) => I.Save(), M.m<SaveSlot>((I) => I.BlueprintInSlot != null), M.m<SaveSlot>(new ToolTip(_locFile.Get("Table_Save_Tip", "Save the missile here"), 200f))));
            }

            CreateSpace();

            ScreenSegmentTable loadTableSegment = CreateTableSegment(3, Mathf.CeilToInt(count / 3f));
            loadTableSegment.SqueezeTable = false;
            loadTableSegment.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
            loadTableSegment.NameWhereApplicable = _locFile.Get("Table_Load", "LOAD");

            for (int j2 = 0; j2 < count; j2++)
            {
                loadTableSegment.AddInterpretter(new SubjectiveButton<SaveSlot>(saveSlots[j2], M.m<SaveSlot>((I) => I.GetNameOfSlot()), M.m<SaveSlot>(new ToolTip(_locFile.Get("Table_Load_Tip", "Load this one"), 200f)), null, (I) =>
                {
                    I.Load();
                    // After loading, the launchpad mesh is rebuilt so the displayed missile
                    // matches the loaded blueprint.
                    _focus.Launchpad.BuildMissileMesh();
                })
                {
                    // Button and text colours both come from the slot's loadability.
                    Color = M.m<SaveSlot>((I) => I.GetColorForLoadability()),
                    TextColor = M.m<SaveSlot>((I) => I.GetColorForLoadability())
                });
            }
            
            
            CreateSpace();
        }
    }
}
