/*
 * Builds a console tab where a missile controller's firing mode is chosen, plus a
 * required-accuracy toggle. The constructor fills a dropdown once with the three FiringMode values
 * stored as integers. Build adds a header and one segment. In that segment the dropdown reads and
 * writes the controller's FiringMode by casting between the enum and that integer. The toggle is
 * added only when the controller is not on a subconstructable.
 */
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Builders;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.Weapons.Uis
{
    public class MissileTab : SuperScreen<MissileControl>
    {
        /// <summary>
        /// Static, so every tab instance shares one localisation file; each Get call pairs a key
        /// with its English text.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Weapons_MissileTab");

        public override Content Name => new Content(
            _locFile.Get("Tab_MissileSystem", "Missile system"), 
            new ToolTip(_locFile.Get("Tab_MissileSystem_Tip", "Edit the weapon settings for the missile system")), 
            "missile"
        );

        /// <summary>
        /// Filled once in the constructor, so Build only attaches the existing menu instead of
        /// rebuilding its items.
        /// </summary>
        readonly DropDownMenuAlt<int> _firingModeMenu;
        
        public MissileTab(ConsoleWindow window, MissileControl focus) : base(window, focus)
        {
            _firingModeMenu = new DropDownMenuAlt<int>(TextAnchor.MiddleCenter);
            // Each item carries its FiringMode cast to int because the menu is typed on int; a new
            // FiringMode value shows up in the menu only if an item is added here.
            _firingModeMenu.SetItems(new[]
            {
                new DropDownMenuAltItem<int>
                {
                    Name = _locFile.Get("DropDown_Continuous", "Continuous"),
                    ObjectForAction = (int) FiringMode.Continuous,
                    ToolTip = _locFile.Get("DropDown_Continuous_Tip", "Stop staggered firing when the trigger is released. Unstaggered missiles are still all fired at once."),
                },
                new DropDownMenuAltItem<int>
                {
                    Name = _locFile.Get("DropDown_Salvo", "Salvo"),
                    ObjectForAction = (int) FiringMode.Salvo,
                    ToolTip = _locFile.Get("DropDown_Salvo_Tip", "Fire all missiles of all launchpads once on a single trigger pull. Also stops if there are no available missiles on a stagger step."),
                },
                new DropDownMenuAltItem<int>
                {
                    Name = _locFile.Get("DropDown_FullSalvo", "Full salvo"),
                    ObjectForAction = (int) FiringMode.FullSalvo,
                    ToolTip = _locFile.Get("DropDown_FullSalvo_Tip", "Salvo that'll only initiate firing when all undamaged launchpads are loaded."),
                }
            });
        }

        public override void Build()
        {
            CreateHeader(
                _locFile.Get("Header_FiringMode", "Firing mode"), 
                new ToolTip(_locFile.Get("Header_FiringMode_Tip", "How to coordinate the firing of attached launchpads."))
            );
            
            var seg = CreateStandardSegment();
            // On a subconstructable the accuracy toggle is left out, so only the firing-mode
            // dropdown appears.
            if (!_focus.IsOnSubConstructable)
                seg.AddInterpretter(Quick.Toggle<MissileControlData>(_focus.MissileControlData,
                    I => "UseRequiredAccuracy"));
            // The first lambda marks as selected the item whose int equals the current mode; the
            // second casts the chosen int back, so picking Salvo stores FiringMode.Salvo into
            // FiringMode.Us.
            seg.AddInterpretter(new DropDown<MissileControl, int>(_focus, _firingModeMenu,
                (I, i) => (int) I.MissileControlData.FiringMode.Us == i,
                (I, i) => I.MissileControlData.FiringMode.Us = (FiringMode) i)
            );

            // Adds a gap of 20 after the segment.
            CreateSpace(20);
        }
    }
}
