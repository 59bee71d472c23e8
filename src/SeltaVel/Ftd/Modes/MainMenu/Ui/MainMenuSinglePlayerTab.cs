/*
 * Builds the Singleplayer tab as stacked sections for story missions, campaigns, adventures and
 * battles, each a description segment followed by its buttons, separated by CreateSpace calls.
 * Which sections show is decided by conditional-display lambdas that read the planet through
 * Planet.i each time they are evaluated, so the choice is not fixed when Build runs. Story and
 * campaign descriptions come from methods on the MainMenu focus, and every button click calls a
 * method on that same menu. Leaderboard and stats buttons are added only when
 * SteamWrapper.Initialized is true during Build.
 */
namespace SeltaVel.Ftd.Modes.MainMenu.Ui
{
    using SeltaVel.Ftd.Planets;
    using SeltaVel.Localisation;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;
    using SeltaVel.Ui.Consoles;
    using SeltaVel.Ui.Consoles.Getters;
    using SeltaVel.Ui.Consoles.Interpretters.Simple;
    using SeltaVel.Ui.Consoles.Interpretters.Subjective;
    using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
    using SeltaVel.Ui.Consoles.Segments;
    using SeltaVel.Ui.Consoles.Styles;
    using SeltaVel.Ui.Tips;
    using System;

    public class MainMenuSinglePlayerTab : MainMenuAbstractTab
    {
        public static ILocFile _locFile = Loc.GetFile("Menu_MainMenu_SinglePlayer");

        public MainMenuSinglePlayerTab(ConsoleWindow window, SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu focus) : base(window, focus)
        {
            // Format inserts the planet header name into the tooltip once, here in the
            // constructor, so the string keeps that name even if Planet.i later refers to another
            // planet.
            base.Name = new Content(_locFile.Get("WindowTitle", "Singleplayer", true), new ToolTip(_locFile.Format("WindowTitle_Tip", "Challenge yourself against the forces of {0}", new object[] { Planet.i.File.Header.Name }), 200f));
        }

        public override void Build()
        {
            base.CreateSpace(0);
            ScreenSegmentStandard storyDescriptionSegment = base.CreateStandardSegment(InsertPosition.CurrentPosition);
            // The story text is the result of StoryMissionDescription on the focus menu, shown
            // through SubjectiveDisplay, rather than a fixed string.
            storyDescriptionSegment.AddInterpretter<SubjectiveDisplay<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(SubjectiveDisplay<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>.Quick(this._focus, M.m<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(I => I.StoryMissionDescription())));
            // The description and its button each carry the same AllowStories check; both must
            // change together or one would show without the other.
            storyDescriptionSegment.SetConditionalDisplay(() => Planet.i.File.Header.AllowStories);
            // Only the description segments take the OptionalSegmentDarkBackground style; the
            // button segments keep their default.
            storyDescriptionSegment.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackground.Style;
            ScreenSegmentStandard storyButtonSegment = base.CreateStandardSegment(InsertPosition.CurrentPosition);
            storyButtonSegment.AddInterpretter<SubjectiveButtonWithSeparateIcon<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(B(_locFile.Get("Button_Story", "Story missions", true), _locFile.Get("Button_Story_Tip", "Play story missions", true), R_Icons.MenuMissionSetup.Get(), new Action<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(I => I.StoryMissions())));
            storyButtonSegment.SetConditionalDisplay(() => Planet.i.File.Header.AllowStories);
            base.CreateSpace(0);
            ScreenSegmentStandard campaignDescriptionSegment = base.CreateStandardSegment(InsertPosition.CurrentPosition);
            campaignDescriptionSegment.AddInterpretter<SubjectiveDisplay<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(SubjectiveDisplay<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>.Quick(this._focus, M.m<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(I => I.CampaignDescription())));
            campaignDescriptionSegment.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackground.Style;
            // New and Load Campaign go into one horizontal segment, unlike the story button, which
            // has a standard segment of its own.
            ScreenSegmentStandardHorizontal campaignButtons = base.CreateStandardHorizontalSegment();
            campaignButtons.AddInterpretter<SubjectiveButtonWithSeparateIcon<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(B(_locFile.Get("Button_NewCampaign", "New Campaign", true), _locFile.Get("Button_NewCampaign_Tip", "Start a new campaign", true), R_Icons.MenuNewCampaign.Get(), new Action<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(I => I.NewCampaign())));
            campaignButtons.AddInterpretter<SubjectiveButtonWithSeparateIcon<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(B(_locFile.Get("Button_LoadCampaign", "Load Campaign", true), _locFile.Get("Button_LoadCampaign_Tip", "Load an existing campaign", true), R_Icons.MenuLoadCampaign.Get(), new Action<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(I => I.LoadCampaign())));
            // Visibility here depends on the campaign count rather than a header flag: with an
            // InstanceCount of 0 both the description and the two buttons are hidden, with 1 or
            // more both show.
            campaignDescriptionSegment.SetConditionalDisplay(() => Planet.i.Campaigns.InstanceCount > 0);
            campaignButtons.SetConditionalDisplay(() => Planet.i.Campaigns.InstanceCount > 0);
            base.CreateSpace(0);
            ScreenSegmentStandard adventureDescriptionSegment = base.CreateStandardSegment(InsertPosition.CurrentPosition);
            // The adventure description is a fixed localised string read once here, not a method
            // on the menu as with stories and campaigns.
            adventureDescriptionSegment.AddInterpretter<StringDisplay>(StringDisplay.Quick(_locFile.Get("Adventure_Desc", "Fight the ships of Neter in an endless adventure.", true)));
            adventureDescriptionSegment.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackground.Style;
            ScreenSegmentStandardHorizontal adventureButtons = base.CreateStandardHorizontalSegment();
            adventureButtons.AddInterpretter<SubjectiveButtonWithSeparateIcon<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(B(_locFile.Get("Button_NewAdventure", "New Adventure", true), _locFile.Get("Button_NewAdventure_Tip", "Start a new adventure", true), R_Icons.MenuNewAdventure.Get(), new Action<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(I => I.NewAdventure())));
            adventureButtons.AddInterpretter<SubjectiveButtonWithSeparateIcon<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(B(_locFile.Get("Button_LoadAdventure", "Load Adventure", true), _locFile.Get("Button_LoadAdventure_Tip", "Load an existing adventure", true), R_Icons.MenuLoadAdventure.Get(), new Action<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(I => I.LoadAdventure())));
            // AllowAdventures gates the description and both adventure buttons together.
            adventureDescriptionSegment.SetConditionalDisplay(() => Planet.i.File.Header.AllowAdventures);
            adventureButtons.SetConditionalDisplay(() => Planet.i.File.Header.AllowAdventures);
            base.CreateSpace(0);
            // The battle segment has no conditional display, so Custom battle and Qualification
            // show on every planet; both use the MenuCustomBattle icon.
            ScreenSegmentStandard battleButtonSegment = base.CreateStandardSegment(InsertPosition.CurrentPosition);
            battleButtonSegment.AddInterpretter<SubjectiveButtonWithSeparateIcon<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(B(_locFile.Get("Button_CustomBattle", "Custom battle", true), _locFile.Get("Button_CustomBattle_Tip", "Configure and simulate a battle", true), R_Icons.MenuCustomBattle.Get(), new Action<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(I => I.CustomBattleMode())));
            battleButtonSegment.AddInterpretter<SubjectiveButtonWithSeparateIcon<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(B(_locFile.Get("Button_Qualification", "Qualification", true), _locFile.Get("Button_Qualification_Tip", "Test the combat performance of vehicles", true), R_Icons.MenuCustomBattle.Get(), new Action<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>(I => I.QualificationMode())));
            // Leaderboards and Stats are added with ButtonHorizontal only when SteamWrapper is
            // initialised, and both share the MenuLeaderboards icon.
            if (SteamWrapper.Initialized)
            {
                base.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(B(_locFile.Get("Button_Leaderboards", "Leaderboards", true), _locFile.Get("Button_Leaderboards_Tip", "View the leaderboards", true), R_Icons.MenuLeaderboards.Get(), i => i.OpenLeaderboards()));
                base.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(B(_locFile.Get("Button_Stats", "Stats and achievements", true), _locFile.Get("Button_Stats_Tip", "View the stats and achievements", true), R_Icons.MenuLeaderboards.Get(), i => i.OpenStatsAndAchievements()));
            }
            base.CreateSpace(0);
            // Done receives true, as in the multiplayer tab.
            this.Done(true);
        }
    }
}
