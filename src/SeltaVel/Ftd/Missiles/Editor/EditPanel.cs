/*
 * Builds the missile editor console screen: a table of component slots, sliders for the selected
 * component's parameters and the launchpad's parameters, a smoke colour editor, and a button that
 * copies the missile to matching launchpads. Build lays out every segment once, and the widgets
 * read live state back through closures over _focus. _focus.SelectedIndex is the state shared
 * between them. It is set by clicking a row's name button or by opening any dropdown in that row,
 * and the component parameter sliders use it to decide what to show. Dropdown items come from
 * R_Missiles, filtered by CanBePlaced against the current blueprint.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Ftd.Missiles.Components;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Builders;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;
using SeltaVel.Ftd.Missiles.Ui;
using UnityEngine;
using SeltaVel.Ftd.Missiles.Blueprints;

namespace SeltaVel.Ftd.Missiles.Editor
{
    /// <summary>
    /// UI panel that allows you to configure the parts that make up a missile
    /// </summary>
    public class EditPanel : SuperScreen<MissileEditor>
    {
        /// <summary>
        /// Reused by GetComponentParamTooltip, which clears it on every call, so tooltip text from
        /// one call never leaks into the next.
        /// </summary>
        private StringBuilder _stringBuilder = new StringBuilder();

        /// <summary>
        /// Loaded once by the static constructor and shared by every instance; each Get or Format
        /// call passes an English fallback alongside the key.
        /// </summary>
        public static ILocFile _locFile;

        /// <summary>
        /// Fixed number of component parameter sliders created in ShowComponentParameters;
        /// parameters beyond this index on a component get no slider, though they still appear in
        /// the row tooltip.
        /// </summary>
        private const int _maxShownComponentParameters = 10;

        static EditPanel()
        {
            _locFile = Loc.GetFile("Missile_EditPanel");
        }

        public EditPanel(ConsoleWindow window, MissileEditor focus, MissileEditorUi ui) : base(window, focus)
        {
            _ui = ui;
        }

        public override Content Name => new Content(_locFile.Get("WindowTitle", "Editor", true), new ToolTip(_locFile.Get("WindowTitle_Tip", "Adjust the components of the missile", true), 200f), "editor");

        private MissileEditorUi _ui;

        /// <summary>
        /// Lays out the screen top to bottom: description, the component table, the component
        /// editor, the launchpad editor, then the copy button. Every label and visibility rule is a
        /// closure, so the layout is built once and refreshes from _focus.
        /// </summary>
        public override void Build()
        {
            ScreenSegmentStandard screenSegmentStandard = base.CreateStandardSegment();
            screenSegmentStandard.AddInterpretter(StringDisplay.Quick(_locFile.Get("Tab_Description", "The editing panel allows you to swap components on your missile for other types using drop down menus", true)));
            // Five columns (current part plus four category dropdowns) and one row per missile
            // component, so row index equals component index throughout.
            ScreenSegmentTable table = base.CreateTableSegment(5, _focus.ComponentCount);
            table.UseEmptyPlaceholders = true;
            table.SqueezeTable = false;
            table.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentBrightBackground.Style;
            table.SetColumnHeadings(new string[]
            {
                _locFile.Get("Heading_CurrentPart", "Current part", true),
                _locFile.Get("Heading_ThrusterNose", "Thruster & Nose", true),
                _locFile.Get("Heading_FuelControl", "Fuel & Control", true),
                _locFile.Get("Heading_Warhead", "Warhead", true),
                _locFile.Get("Heading_Utility", "Utility", true)
            });
            for (int i = 0; i < _focus.ComponentCount; i++)
            {
                // Copies the loop counter because a C# for-loop variable is shared across
                // iterations. Without the copy, every closure below would see ComponentCount after
                // the loop ends.
                int componentIndex = i;
                SubjectiveButton<MissileEditor> componentButton = table.AddInterpretter(new SubjectiveButton<MissileEditor>(_focus, M.m<MissileEditor>((MissileEditor I) => I.GetComponent(componentIndex).Name), M.m<MissileEditor>((MissileEditor I) => new ToolTip(this.GetComponentParamTooltip(componentIndex), 200f)), null, delegate (MissileEditor I)
                {
                    _focus.SelectedIndex = componentIndex;
                }), i, 0);
                // Highlights the row whose index matches SelectedIndex, so the row currently shown
                // in the component editor appears green.
                componentButton.Color = M.m<MissileEditor>((MissileEditor I) => I.SelectedIndex == componentIndex ? Color.green : Color.white);
                componentButton.WrapText = false;
                // Column 1 depends on the row. Row 0 gets a thruster dropdown. Row 1 gets a
                // secondary thruster dropdown, shown only for missiles. Only the last row gets a
                // nose dropdown, and only when there are at least three rows, because rows 0 and 1
                // are caught by the earlier cases. Any other row gets an Empty placeholder.
                switch (i)
                {
                    case 0:
                        this.AddComponentDropDown(table, i, 1, enumMissileComponentCategory.Thruster, _locFile.Get("DropDown_SelectThruster", "Select a thruster component", true));
                        break;
                    case 1:
                        {
                            DropDown<MissileEditor, enumMissileComponentType> dropDown = this.AddComponentDropDown(table, i, 1, enumMissileComponentCategory.SecondaryThruster, _locFile.Get("DropDown_SelectSecProp", "Select a secondary propulsion", true));
                            dropDown.SetConditionalDisplayFunction(() => _focus.MissileBlueprint.IsMissile);
                            break;
                        }
                    default:
                        {
                            if (i == _focus.ComponentCount - 1)
                            {
                                this.AddComponentDropDown(table, i, 1, enumMissileComponentCategory.Nose, _locFile.Get("DropDown_SelectNose", "Select a nose component", true));
                            }
                            else
                            {
                                table.AddInterpretter(new Empty(), i, 1);
                            }
                            break;
                        }
                }
                // Every row, including row 0 and the last row, gets fuel/control, warhead and
                // utility dropdowns in columns 2 to 4.
                this.AddComponentDropDown(table, i, 2, enumMissileComponentCategory.FuelAndControl, _locFile.Get("DropDown_SelectControl", "Select a control component", true));
                this.AddComponentDropDown(table, i, 3, enumMissileComponentCategory.Warhead, _locFile.Get("DropDown_SelectWarhead", "Select a warhead component", true));
                this.AddComponentDropDown(table, i, 4, enumMissileComponentCategory.Utility, _locFile.Get("DropDown_SelectUtility", "Select a utility component", true));
            }
            this.ShowComponentParameters();
            this.ShowLaunchpadParameters();
            base.CreateSpace();

            ScreenSegmentStandard screenSegmentStandard2 = base.CreateStandardSegment();
            // The Launchpad instance is captured when Build runs, so the button acts on that
            // launchpad even if it is clicked later.
            screenSegmentStandard2.AddInterpretter(Button.Quick(_locFile.Get("Button_CopyToAll", "Copy to all matching launchpads", true), new ToolTip(_locFile.Get("Button_CopyToAll_Tip", "Copies the current missile to all launchpads connected to the same controller.", true), 200f), new Action(_focus.Launchpad.CopyToAllWithSameLength)));
            
            base.CreateSpace(30);
        }

        /// <summary>
        /// Binds a category dropdown to one table cell. The getter asks IsType(row, type) to mark
        /// the current choice, and the setter calls SetType(row, type). Returns the dropdown so
        /// callers can attach extra display conditions.
        /// </summary>
        private DropDown<MissileEditor, enumMissileComponentType> AddComponentDropDown(ScreenSegmentTable table, int row, int column, enumMissileComponentCategory category,
            string tooltip)
        {
            DropDownMenuAlt<enumMissileComponentType> categoryDropDown = GetCategoryDropDown(category, tooltip);
            // Opening the menu also selects the row, so the component editor below switches to the
            // slot being changed.
            categoryDropDown.OnOpen = () => _focus.SelectedIndex = row;
            DropDown<MissileEditor, enumMissileComponentType> dropDown = new DropDown<MissileEditor, enumMissileComponentType>(_focus, categoryDropDown, (MissileEditor I, enumMissileComponentType type) => I.IsType(row, type), (MissileEditor I, enumMissileComponentType type) => I.SetType(row, type));
            table.AddInterpretter(dropDown, row, column);
            return dropDown;
        }

        private IList<MissileComponent> GetCategoryComponentList(enumMissileComponentCategory category)
        {
            return R_Missiles.GetComponentsForCategory(category);
        }

        private DropDownMenuAlt<enumMissileComponentType> GetCategoryDropDown(enumMissileComponentCategory category, string emptyTooltip)
        {
            return GetDropdown(GetCategoryComponentList(category), emptyTooltip);
        }

        /// <summary>
        /// Turns a component list into menu items. Item 0 is always a "-" entry mapped to
        /// enumMissileComponentType.None and carries the category tooltip; the rest follow the
        /// filtered list order.
        /// </summary>
        private DropDownMenuAlt<enumMissileComponentType> GetDropdown(IList<MissileComponent> components, string emptyTooltip)
        {
            for (int i = 0; i < components.Count; i++)
            {
                // Drops components whose CanBePlaced returns false for the blueprint and the
                // current list position. The index is stepped back after RemoveAt so the element
                // that slides into slot i is still checked.
                if (!components[i].CanBePlaced(_focus.MissileBlueprint, i))
                {
                    components.RemoveAt(i);
                    i--;
                }
            }
            // One extra slot for the leading "-" entry, so item j maps to components[j - 1].
            DropDownMenuAltItem<enumMissileComponentType>[] items = new DropDownMenuAltItem<enumMissileComponentType>[components.Count + 1];
            items[0] = new DropDownMenuAltItem<enumMissileComponentType>
            {
                ObjectForAction = enumMissileComponentType.None,
                Name = "-",
                ToolTip = emptyTooltip,
                TextTint = Color.grey
            };
            for (int j = 1; j < items.Length; j++)
            {
                MissileComponent missileComponent = components[j - 1];
                items[j] = new DropDownMenuAltItem<enumMissileComponentType>
                {
                    ObjectForAction = missileComponent.componentType,
                    Name = missileComponent.Name,
                    ToolTip = _locFile.Format("Tip_Health", "Health: {0}\n{1}",
                        Rounding.R1(missileComponent.HealthModifier * _focus.MissileBlueprint.Size.HealthModifier * MissileConstants.BaseHealth * (1.0f - missileComponent.VolumeFractionFree)),
                        missileComponent.Description),
                    TextTint = Color.grey
                };
            }
            DropDownMenuAlt<enumMissileComponentType> dropDownMenuAlt = new DropDownMenuAlt<enumMissileComponentType>(TextAnchor.MiddleCenter);
            dropDownMenuAlt.SetItems(items);
            return dropDownMenuAlt;
        }

        /// <summary>
        /// Creates the "Component editor" header and segment once, with a fixed pool of sliders
        /// that are rebound each frame to whatever component is selected. The header and segment
        /// are visible only while the selection has parameters.
        /// </summary>
        private void ShowComponentParameters()
        {
            ScreenSegmentHeader header = CreateHeader(_locFile.Get("Section_CompEditor", "Component editor", true), new ToolTip(_locFile.Get("Section_CompEditor_Tip", "Edit your component parameters here", true), 200f));

            ScreenSegmentAbstract screenSegmentAbstract = CreateStandardSegment();

            header.SetConditionalDisplay(HasSelectedComponentParameters);
            screenSegmentAbstract.SetConditionalDisplay(HasSelectedComponentParameters);
            
            SubjectiveFloatClampedWithBarFromMiddle<UIParameter>[] subjects = new SubjectiveFloatClampedWithBarFromMiddle<UIParameter>[_maxShownComponentParameters];
            for (int i = 0; i < _maxShownComponentParameters; i++)
            {
                int paramNumber = i;
                subjects[paramNumber] = screenSegmentAbstract.AddInterpretter(GetParameterSlider());
                // Hides slider i when the current component has i or fewer parameters. With three
                // parameters, sliders 0 to 2 show and 3 to 9 hide.
                subjects[paramNumber].SetConditionalDisplayFunction(() => _focus.CurrentComponent.parameters.Count > paramNumber);
                // The slider was built with a null subject; this getter supplies the parameter at
                // paramNumber, or null when nothing is selected or the bag is too short.
                subjects[paramNumber].SubjectGetter = new VA<UIParameter>(delegate
                {
                    UIParameterBag uiparameterBag = _focus.CurrentComponent?.parameters;
                    if (uiparameterBag != null && uiparameterBag.Count > paramNumber)
                    {
                        return uiparameterBag[paramNumber];
                    }
                    return null;
                });
            }
        }
        /// <summary>
        /// Builds the launchpad section: seven parameter sliders in a fixed display order, a toggle
        /// for custom smoke colour, and an RGB editor with a preview that appears only while the
        /// toggle is on.
        /// </summary>
        private void ShowLaunchpadParameters()
        {
            this.CreateHeader(_locFile.Get("Section_MissileEditor", "Missile editor", true), new ToolTip(_locFile.Get("Section_MissileEditor_Tip", "Edit your launchpad parameters here", true), 200f));
            ScreenSegmentStandard missileEditorSegment = CreateStandardSegment();

            // Indices are shown in the order 4, 0, 1, 5, 2, 3, 6, so screen order differs from
            // storage order; visibility rules for some indices live in ShowLaunchpadParameter.
            ShowLaunchpadParameter(missileEditorSegment, 4);
            ShowLaunchpadParameter(missileEditorSegment, 0);
            ShowLaunchpadParameter(missileEditorSegment, 1);
            ShowLaunchpadParameter(missileEditorSegment, 5);

            ShowLaunchpadParameter(missileEditorSegment, 2);
            ShowLaunchpadParameter(missileEditorSegment, 3);
            ShowLaunchpadParameter(missileEditorSegment, 6);

            // The toggle stores its state in the alpha channel of SmokeColor. Switching it on sets
            // alpha to 1 and off sets it to 0, keeping R, G and B; it reads as on when alpha is at
            // least 0.2.
            missileEditorSegment.AddInterpretter<SubjectiveToggle<UIParameterBag>>(new SubjectiveToggle<UIParameterBag>(_focus.Launchpad.parameters, M.m<UIParameterBag>((UIParameterBag I) => _locFile.Get("CustomSmokeColor", "Thruster custom smoke color", true)), M.m<UIParameterBag>((UIParameterBag I) =>
            {
                ProTip proTip = new ProTip();
                proTip.Add(_locFile.Get("Tip_Enable/DisableThrusterCustomSmokeColor", "Enable/disable thruster custom smoke color. Set R,G,B all to 0 to disable the smoke entirely.", true));
                return proTip;
            }),
                (UIParameterBag I, bool b) => I.SmokeColor.Us = new Color(I.SmokeColor.Us.r, I.SmokeColor.Us.g, I.SmokeColor.Us.b, b ? 1f : 0f),
                null,
                (UIParameterBag I) => I.SmokeColor.Us.a >= 0.2f));

            ScreenSegmentStandard subToggle = CreateStandardSegment();
            // Uses the same alpha test as the toggle but strictly above 0.2. Alpha is written only
            // as 0 or 1 here, so both agree after a toggle.
            subToggle.SetConditionalDisplay(() => _focus.Launchpad.parameters.SmokeColor.Us.a > 0.2f);

            ColorBuilder colorBuilder = new ColorBuilder(subToggle);
            colorBuilder.RgbAdjust(_focus.Launchpad.parameters.SmokeColor);

            SubjectiveColorDisplay<UIParameterBag> colorPreview = subToggle.AddInterpretter(new SubjectiveColorDisplay<UIParameterBag>(_focus.Launchpad.parameters, M.m<UIParameterBag>(_locFile.Get("Popup_ColorPreview", "Color preview", true)), M.m<UIParameterBag>(new ToolTip(_locFile.Get("Popup_SmokeColorPreview_Tip", "The color of the thruster smoke", true), 200f)),
                M.m<UIParameterBag>((UIParameterBag I) => (Color)I.SmokeColor)));
            colorPreview.PrescribedHeight = new PixelSizing(150f);
        }
        /// <summary>
        /// Adds one launchpad slider bound directly to the parameter at index. Indices 2, 3, 4, 5
        /// and 6 each get a visibility condition; 0 and 1 are always shown.
        /// </summary>
        private void ShowLaunchpadParameter(ScreenSegmentStandard segment, int index)
        {
            SubjectiveFloatClampedWithBarFromMiddle<UIParameter> subjectiveFloatClampedWithBarFromMiddle = segment.AddInterpretter(GetParameterSlider(_focus.Launchpad.parameters[index]));
            if (index == 2 || index == 3)
            {
                // Indices 2 and 3 show only when the launchpad has at least one ejector add-on, is
                // not light, and has no hatch.
                subjectiveFloatClampedWithBarFromMiddle.SetConditionalDisplayFunction(() => _focus.Launchpad.EjectorAddOns > 0 && !_focus.Launchpad.IsLight && !_focus.Launchpad.HasHatch);
            }
            if (index == 4)
            {
                subjectiveFloatClampedWithBarFromMiddle.SetConditionalDisplayFunction(() => _focus.MissileBlueprint.InternalVolume > 0f);
            }
            if (index == 5)
            {
                subjectiveFloatClampedWithBarFromMiddle.SetConditionalDisplayFunction(() => !_focus.MissileBlueprint.IsBomb);
            }
            if (index == 6)
            {
                // Index 6 shows only for a light launchpad with exactly one missile tube.
                subjectiveFloatClampedWithBarFromMiddle.SetConditionalDisplayFunction(() => _focus.Launchpad.IsLight && _focus.Launchpad.MissileTubes.Count == 1);
            }
        }
        /// <summary>
        /// Builds a bar slider over a UIParameter, reading min, max, value, step and initial from
        /// it and writing moves back to Value. With a null argument the subject must be supplied
        /// later through SubjectGetter, as ShowComponentParameters does.
        /// </summary>
        private SubjectiveFloatClampedWithBarFromMiddle<UIParameter> GetParameterSlider(UIParameter parameter = null)
        {
            return new SubjectiveFloatClampedWithBarFromMiddle<UIParameter>(M.m<UIParameter>((UIParameter I) => I.Min), M.m<UIParameter>((UIParameter I) => I.Max), M.m<UIParameter>((UIParameter I) => I.Value), M.m<UIParameter>((UIParameter I) => I.Step), M.m<UIParameter>((UIParameter I) => I.Initial), parameter, M.m<UIParameter>((UIParameter I) =>
            _locFile.Format("Bar_NameFormat", "{0} {1}", I.Name, I.Formatted)), delegate (UIParameter I, float f)
            {
                I.Value = f;
            }, (UIParameter I, float f) => I.Formatted, M.m<UIParameter>((UIParameter I) => new ToolTip(I.Description, 200f)));
        }

        /// <summary>
        /// Builds the row button tooltip: health, ammo cost, optional free volume, then each
        /// parameter as "name: value". The result is trimmed to drop the newline left by the last
        /// AppendLine.
        /// </summary>
        private string GetComponentParamTooltip(int componentIndex)
        {
            _stringBuilder.Clear();
            _stringBuilder.AppendLine(_locFile.Format("Tip_ComponentHealth", "Health: {0}", Rounding.R1(_focus.MissileBlueprint.GetComponentHealth(componentIndex))));
            MissileComponent missileComponent = _focus.MissileBlueprint.Components[componentIndex];
            // Only the occupied part of the volume takes the cost modifier; the free fraction
            // costs at base rate. With modifier 2 and free fraction 0.25 the multiplier is 2 ×
            // 0.75 + 0.25 = 1.75, times the base cost and size volume modifier.
            float ammoCost = Rounding.R1(MissileConstants.BaseAmmoCost * _focus.MissileBlueprint.Size.VolumeModifier * (missileComponent.AmmoCostModifier * (1f - missileComponent.VolumeFractionFree) + missileComponent.VolumeFractionFree));
            // The percentage suffix appears only when the modifier differs from 1; a modifier of 2
            // gives " (200%)".
            string modifierSuffix = (missileComponent.AmmoCostModifier == 1f) ? "" : string.Format(" ({0}%)", Rounding.R0(missileComponent.AmmoCostModifier * 100f));
            _stringBuilder.AppendLine(_locFile.Format("Tip_AmmoCost", "Ammo cost: {0}{1}", ammoCost, modifierSuffix));
            if (missileComponent.VolumeFractionFree > 0f)
            {
                _stringBuilder.AppendLine(_locFile.Format("Tip_FreeInternalVolume", "Free internal volume: {0}%", Rounding.R2(missileComponent.VolumeFractionFree * 100f)));
            }
            if (missileComponent.parameters.Count != 0)
            {
                for (int i = 0; i < missileComponent.parameters.Count; i++)
                {
                    UIParameter uiparameter = missileComponent.parameters[i];
                    _stringBuilder.AppendLine(_locFile.Format("Tip_NameFormat", "{0}: {1}", uiparameter.Name, uiparameter.Formatted));
                }
            }
            return _stringBuilder.ToString().Trim();
        }

        /// <summary>
        /// SelectedIndex -1 means no row is selected; the selected component must have at least one
        /// parameter before the component editor header and segment are shown.
        /// </summary>
        private bool HasSelectedComponentParameters() => _focus.SelectedIndex != -1 && _focus.CurrentComponent.parameters.Count > 0;
    }
}
