/*
 * Builds the character sheet's inventory screen. Items are grouped by tab (essentials, weapons,
 * utilities, and debug tools when the sheet allows them), and each group gets one row of icon
 * buttons. Below the rows comes a ten-slot active toolbar. Clicking an item selects it on the
 * sheet and right-clicking removes it. Clicking a slot hands the slot index to the sheet's
 * ToolbarClicked, while selection and equipping stay in CharacterSheet. Icons, tints and tooltips
 * are passed as M.m functions of the item or slot, so they are computed from the sheet's current
 * SelectedItem and Toolbar.
 */
using System;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Elements;
using SeltaVel.Modding.Types;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons.Custom;

namespace SeltaVel.Ftd.Avatar.Skills
{
    public class ItemTab : SuperScreen<CharacterSheet> 
	{
        public static ILocFile _locFile = Loc.GetFile("Avatar_Skills_CharacterSheetGUI");


        public ItemTab(ConsoleWindow window, CharacterSheet focus) : base(window, focus)
        {
            Name = new Content(_locFile.Get("Section_Inventory", "Inventory"), new ToolTip(_locFile.Get("Section_Inventory_Tip", "Pick weapons, utility items and debugging tools to assign to your Rambot avatar")));
        }


        public override void Build()
        {
           ScreenSegmentHeader _header1 = CreateHeader(_locFile.Get("Header_Essentials", "Essentials"));
            ShowAll(enumCharacterSheetTab.essentials);
            CreateHeader(_locFile.Get("Header_Weapons","Weapons"));
            ShowAll(enumCharacterSheetTab.weapons);
            CreateHeader(_locFile.Get("Header_Utilities", "Utilities"));
            ShowAll(enumCharacterSheetTab.utilities);

            // The debug header and row are added only when the sheet allows debug items, so they
            // are missing from the screen otherwise.
            if (_focus.AllowDebugItems)
            {
                CreateHeader(_locFile.Get("Header_DesignerDebugTools", "Designer debug tools"));
                ShowAll(enumCharacterSheetTab.debug);
            }

            // The toolbar is built last, so it always sits below every item category.
            ShowToolbar();
         }


        private void ShowAll(enumCharacterSheetTab category)
        {
            ScreenSegmentStandardHorizontal standard = CreateStandardHorizontalSegment();
            standard.SqueezeSides = true;

            // The full item list is scanned once per category, so items inside a row keep their
            // order in Items.Components.
            for (int i = 0; i < _focus.Items.Components.Count; i++)
            {
                CharacterItemDefinition item = _focus.Items.Components[i];

                if (item.Tab == category)
                {
                    SubjectiveButtonSpecialUiDefinition<CharacterItemDefinition> _button = standard.AddInterpretter(new SubjectiveButtonSpecialUiDefinition<CharacterItemDefinition>(item, 
                        tooptip : M.m<CharacterItemDefinition>((I) => new ToolTip(I.DisplayName + "\n" + I.Description)),
                        fnEffectClick: (I) => _focus.ItemSelected(I),
                        def: M.m((CharacterItemDefinition I) =>
                        {
                            // The element key joins "set" with the item's string form, and the
                            // icon comes from the item's icon reference.
                            var def = new UiDef("set"+I, I.IconReference.Reference.Guid);

                            // The item that is currently selected on the sheet is shown as
                            // selected.
                            def.SetSelected(_focus.SelectedItem == I);

                            // Equipped items get a green icon tint and the rest stay white.
                            def.ForegroundTint = _focus.Toolbar.IsEquipped(I) ? UnityEngine.Color.green : UnityEngine.Color.white;

                            return def;
                        })));
                    // Right-click is set on the returned button after construction, because the
                    // constructor call only supplies the tooltip, click and look.
                    _button.fnEffectRightClick = (I) => _focus.RemoveItem(I);
                }
            }
        }

        private void ShowToolbar()
        {
            CreateSpace();
            ScreenSegmentStandardHorizontal header = CreateStandardHorizontalSegment();
            header.SqueezeSides = true;

            header.BackgroundStyleWhereApplicable = Ui.Consoles.Styles.ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackground.Style;
            header.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_ActiveToolbar", "-<i>Active toolbar</i>-")));

            ScreenSegmentStandardHorizontal standard = CreateStandardHorizontalSegment();
            standard.SqueezeSides = true;

            standard.BackgroundStyleWhereApplicable = Ui.Consoles.Styles.ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackground.Style;
            standard.SpaceBelow = 30f;

            // Slots 0 to 9 index ToolbarItems directly, so that collection must hold at least ten
            // entries.
            for (int i = 0; i < 10; i++)
            {
                standard.AddInterpretter(new SubjectiveButtonSpecialUiDefinition<int>(i,
                 tooptip: M.m((int I) =>
                 {
                     CharacterItemDefinition item = _focus.Toolbar.ToolbarItems[I];

                     // A null entry is an empty slot, and its tooltip depends on whether an item
                     // is waiting to be equipped.
                     if (item == null)
                     {
                        if (_focus.SelectedItem == null)
                         {
                             return new ToolTip(_locFile.Get("Button_Items_ClickToEquip", "Select an item above and then click here to equip it"));
                         }
                         else
                         {
                             return new ToolTip(_locFile.Format("Button_Items_ClickToEquip2", "Click to equip {0} here", _focus.SelectedItem.DisplayName));
                         }
                     }

                     return new ToolTip(item.DisplayName + "\n" + item.Description);
                 }),
                 fnEffectClick: (I) => _focus.ToolbarClicked(I),
                 def : M.m((int I) =>
                 {
                     CharacterItemDefinition item = _focus.Toolbar.ToolbarItems[I];

                     if (item != null)
                     {
                             // A filled slot shows only the equipped item's icon, with no tint and
                             // no selected state.
                             return new UiDef("set" + I, item.IconReference.Reference.Guid);  
                     }

                     // An empty slot gets a blank icon, using Guid.Empty as the icon id.
                     UiDef def = new UiDef("set" + I, Guid.Empty);

                     // While an item is selected, every empty slot turns green and shows as
                     // selected, which matches the "Click to equip" tooltip.
                     if (_focus.SelectedItem != null)
                     {
                         def.BackgroundTint = UnityEngine.Color.green;
                         def.SetSelected(true);
                     }

                     return def;
                 })));
            }
        }
    }
}
