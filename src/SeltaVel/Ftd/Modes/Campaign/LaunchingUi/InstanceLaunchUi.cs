/*
 * Abstract console window for picking one instance of a planet, such as a campaign or designer,
 * and launching it through an AbstractInstanceLaunch. From top to bottom it shows the planet name
 * with a browse link, the planet summary, a toggle table of instances, the selected instance's
 * details, and the confirm button. Subclasses may append a button through FinalButton. The
 * instance toggles are created once per build from Packet, so the constructor hooks planet changes
 * to rebuild the window.
 */
namespace SeltaVel.Ftd.Modes.Campaign.LaunchingUi
{
    using SeltaVel.Ftd.Planets.Instances;
    using SeltaVel.Localisation;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;
    using SeltaVel.Ui.Consoles;
    using SeltaVel.Ui.Consoles.Getters;
    using SeltaVel.Ui.Consoles.Interpretters.Subjective;
    using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
    using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
    using SeltaVel.Ui.Consoles.Segments;
    using SeltaVel.Ui.Consoles.Styles;
    using SeltaVel.Ui.Tips;
    using UnityEngine;

    public abstract class InstanceLaunchUi : ConsoleUi<AbstractInstanceLaunch>
    {
        /// <summary>
        /// One localisation file is shared by every launch window, and the static constructor loads
        /// it once.
        /// </summary>
        public static ILocFile _locFile;
        static InstanceLaunchUi()
        {
            _locFile = Loc.GetFile("Campaign_Launching_InstanceLaunchUI");
        }

        protected InstanceLaunchUi(AbstractInstanceLaunch focus) : base(focus)
        {
            // Packet.InstanceCount is read only while the window is built, so a new planet needs a
            // rebuild to show its own instance list.
            focus.OnChangePlanetCallThis = () => TriggerRebuild();
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            var window = NewWindow(0, suggestedName, new StandardFractional(0.05f, 0.05f, 0.35f, 0.9f));

            window.DisplayTextPrompt = false;
            window.DisplayStoreForLaterButton = false;
            
            // --------------------------BIG TOP SEGMENT
            var screen = window.Screen.CreateStandardHorizontalSegment();
            screen.SpaceAbove = 40f;
            screen.SpaceBelow = 40f;
            // The text is a lambda over the focus rather than a fixed string, so it can follow the
            // planet currently selected.
            screen.AddInterpretter(SubjectiveDisplay<AbstractInstanceLaunch>.Quick(_focus, I => _locFile.Format("Display_PlanetAwaits", "Planet <b>{0}</b> awaits...", I.SelectedPlanet.File.Header.Name)));

            var browse = screen.AddInterpretter(SubjectiveButton<AbstractInstanceLaunch>.Quick(_focus, _locFile.Get("Button_Browse", "...browse other planets"), new ToolTip(_locFile.Get("Button_Browse_Tip", "Browse the content of other planets that ship with the game or you have downloaded from the Steam workshop."), 200), I => I.LaunchPlanetSelectUi()));
            browse.Style = ConsoleStyles.Instance.Styles.Display.Hotlink;

            // --------------------------SMALLER TOP SEGMENT
            var summarySegment = window.Screen.CreateStandardSegment();
            summarySegment.AddInterpretter(SubjectiveDisplay<AbstractInstanceLaunch>.Quick(_focus, I => I.SelectedPlanet.File.Header.Summary.ToString()));

            // --------------------------TEXT SEGMENT
            var instanceTable = window.Screen.CreateTableSegment(2, 15);
            // Every toggle sets SelectedInstance whatever state it is clicked into, and shows as
            // on only for the selected instance. Together they act as a single-choice list.
            for (int i = 0; i < _focus.Packet.InstanceCount; ++i)
            {
                instanceTable.AddInterpretter(new SubjectiveToggle<InstanceSpecification>(_focus.Packet.Instances[i],
                    I => I.Header.Name.ToString(),
                    I => new ToolTip(I.Header.Summary.ToString(), 200),
                    (I, b) => _focus.SelectedInstance = I,
                    null,
                    I => _focus.SelectedInstance == I
                ));
            }
            // With zero or one instance the table is hidden, and the window shows only the
            // selected instance's details.
            instanceTable.SetConditionalDisplay(() => _focus.Packet.InstanceCount > 1);
            instanceTable.SpaceAbove = 40f;
            instanceTable.SpaceBelow = 40f;

            var instanceInfoSegment = window.Screen.CreateStandardSegment();
            var instanceInfo = instanceInfoSegment.AddInterpretter(SubjectiveDisplay<AbstractInstanceLaunch>.Quick(_focus, I => {
                // Builds rich text: the bold name and summary, then a blank line and each
                // paragraph as a bold header over tab-indented text. For example, one paragraph
                // with header A and text B gives "<b>Name:</b> Summary\n\n<b>A</b>\n\tB\n".
                string tip = $"<b>{I.SelectedInstance.Header.Name}:</b> " + I.SelectedInstance.Header.Summary;
                if (I.SelectedInstance.Header.DescriptionParagraphs.Count > 0)
                {
                    tip += "\n";
                }
                foreach (var p in I.SelectedInstance.Header.DescriptionParagraphs)
                {
                    tip += $"\n<b>{p.Header}</b>\n\t{p.Paragraph}\n";
                }
                return tip;
            }));
            // This lambda reads SelectedInstance's header, so the segment is shown only while
            // something is selected.
            instanceInfoSegment.SetConditionalDisplay(() => _focus.SelectedInstance != null);
            instanceInfo.Justify = TextAnchor.UpperLeft;

            window.Screen.CreateSpace(0);

            // --------------------------BOTTOM CONFIRM BUTTON SEGMENT
            var confirmSegment = window.Screen.CreateStandardHorizontalSegment();
            confirmSegment.SpaceBelow = 40f;
            // The label comes from GetCallToAction, and the click goes to ClickedConfirm, so each
            // launcher supplies its own wording and action.
            var confirm = confirmSegment.AddInterpretter(new SubjectiveButton<AbstractInstanceLaunch>(_focus, I => I.GetCallToAction(), new ToolTip(_locFile.Get("Button_ClickingThisButton", "Clicking this button will launch the instance"), 200), null, I => I.ClickedConfirm()));
            // The button fades while nothing is selected. DesignerLaunch.ClickedConfirm still
            // handles a null selection by sending NoLinkage.
            confirm.FadeOut = M.m<AbstractInstanceLaunch>(I => I.SelectedInstance == null);
            FinalButton(confirmSegment);
            return window;
        }

        /// <summary>
        /// Hook for subclasses to add controls after the confirm button. It adds nothing by
        /// default.
        /// </summary>
        protected virtual void FinalButton(ScreenSegmentStandardHorizontal seg)
        {
        }
    }
}
