/*
 * Builds the campaign options screen used both before a campaign starts and while one is running,
 * reading and writing all of its state through the CampaignEdit focus. Build lays out, in a fixed
 * order, the difficulty preset buttons, a note of the current difficulty, the custom sliders, any
 * controls added by the campaign's custom code module and, only before launch, the launch section.
 * IsRunTime decides which controls are created at all. The display conditions and button colours
 * compare against the current Options.DifficultyPreset, so choosing a preset changes which custom
 * controls show and which button is green.
 */
using System;
using SeltaVel.Core;
using SeltaVel.Core.Enumerations;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ui.Examples.CampaignLaunching
{
    /// <summary>
    /// A screen tab bound to the CampaignEdit held in _focus. Every button, bar and display below
    /// acts on that object; apart from the shared localisation file, the panel keeps no option
    /// state of its own.
    /// </summary>
    public class CampaignEditPanel : SuperScreen<CampaignEdit>
    {
        /// <summary>
        /// Localisation file shared by every instance and loaded once by the static constructor.
        /// Each Get or Format call passes a key together with a default text.
        /// </summary>
        public static Localisation.Runtime.FileManagers.Files.ILocFile _locFile;
        static CampaignEditPanel()
        {
            CampaignEditPanel._locFile = Localisation.Loc.GetFile("Campaign_Launching_CampaignEdit_Panel");
        }
        /// <summary>
        /// Tab label and tooltip. A new Content and ToolTip are built on each read.
        /// </summary>
        public override Content Name
        {
            get
            {
                return new Content(CampaignEditPanel._locFile.Get("Tab_Campaign", "Campaign"), new ToolTip(CampaignEditPanel._locFile.Get("Tab_Campaign_Tip", "Edit your campaign options"), 200f));
            }
        }
        /// <summary>
        /// Pushes the edited options into a campaign that is already running. Nothing in this panel
        /// calls it, so whoever owns the panel must call it for runtime edits to reach the
        /// campaign.
        /// </summary>
        public void ApplyRuntimeChanges()
        {
            this._focus.ApplyOptionsToRunningCampaign();
        }
        public CampaignEditPanel(ConsoleWindow window, CampaignEdit focus) : base(window, focus)
        {
        }
        /// <summary>
        /// The launch section is skipped when IsRunTime is true, so a running campaign cannot be
        /// started again from this screen. CustomStuff runs after the built-in sections and the
        /// spacing segment, so module content is added after them.
        /// </summary>
        public override void Build()
        {
            this.DifficultyPresets();
            this.DisplayExperience();
            this.DoCustom();
            base.CreateSpace(0);
            this.CustomStuff();
            if (!this._focus.IsRunTime)
            {
                this.LaunchOptions();
            }
        }
        /// <summary>
        /// Hands this panel to the campaign's custom code module, if one is set, so the module can
        /// add its own controls. The flag it receives is true only before launch, which lets the
        /// module tell setup apart from a running campaign. With no module, nothing is added.
        /// </summary>
        private void CustomStuff()
        {
            if (this._focus.Options.CustomCodeModule != null)
            {
                this._focus.Options.CustomCodeModule.PopulateCampaignLaunchUiScreen(this, !this._focus.IsRunTime);
            }
        }
        /// <summary>
        /// Before launch, the row holds Easy, Medium, Hard and Very Hard, then a gap, then Use
        /// custom settings. While running, only the custom button is added, so a running campaign
        /// can be moved to custom but not to a named preset. Each button takes its tooltip from the
        /// matching Define method and its click action from the matching Select method. Its text is
        /// green when Options.DifficultyPreset equals that button's preset and white otherwise; for
        /// example, with the preset at Hard, only the Hard label matches and shows green.
        /// </summary>
        private void DifficultyPresets()
        {
            ScreenSegmentHeader screenSegmentHeader = base.CreateHeader(CampaignEditPanel._locFile.Get("Header_DifficultyPresets", "Difficulty presets"), new ToolTip(CampaignEditPanel._locFile.Get("Header_DifficultyPresets_Tip", "Pick a difficulty to suit your skill level, or make your own"), 200f), InsertPosition.Start);
            ScreenSegmentStandardHorizontal screenSegmentStandardHorizontal = base.CreateStandardHorizontalSegment();
            if (!this._focus.IsRunTime)
            {
                ((SubjectiveButton<CampaignEdit>)((ScreenSegmentStandardHorizontal)screenSegmentStandardHorizontal).AddInterpretter<SubjectiveButton<CampaignEdit>>(new SubjectiveButton<CampaignEdit>(
                    this._focus, 
                    M.m<CampaignEdit>(CampaignEditPanel._locFile.Get("Button_Easy", "Easy")), 
                    M.mEvalOnce<CampaignEdit>(new Func<CampaignEdit, IToolTip>((CampaignEdit I) => I.DefineEasy())), 
                    null, 
                    new Action<CampaignEdit>((CampaignEdit I) => I.SelectEasy())
                ))).TextColor = M.m<CampaignEdit>(new Func<CampaignEdit, Color>((CampaignEdit I) => I.Options.DifficultyPreset == DifficultySettings.Easy ? Color.green : Color.white));
                ((SubjectiveButton<CampaignEdit>)((ScreenSegmentStandardHorizontal)screenSegmentStandardHorizontal).AddInterpretter<SubjectiveButton<CampaignEdit>>(new SubjectiveButton<CampaignEdit>(
                    this._focus, 
                    M.m<CampaignEdit>(CampaignEditPanel._locFile.Get("Button_Medium", "Medium")), 
                    M.mEvalOnce<CampaignEdit>(new Func<CampaignEdit, IToolTip>((CampaignEdit I) => I.DefineMedium())), 
                    null, 
                    new Action<CampaignEdit>((CampaignEdit I) => I.SelectMedium())
                ))).TextColor = M.m<CampaignEdit>(new Func<CampaignEdit, Color>((CampaignEdit I) => I.Options.DifficultyPreset == DifficultySettings.Medium ? Color.green : Color.white));
                ((SubjectiveButton<CampaignEdit>)((ScreenSegmentStandardHorizontal)screenSegmentStandardHorizontal).AddInterpretter<SubjectiveButton<CampaignEdit>>(new SubjectiveButton<CampaignEdit>(
                    this._focus, 
                    M.m<CampaignEdit>(CampaignEditPanel._locFile.Get("Button_Hard", "Hard")), 
                    M.mEvalOnce<CampaignEdit>(new Func<CampaignEdit, IToolTip>((CampaignEdit I) => I.DefineHard())), 
                    null, 
                    new Action<CampaignEdit>((CampaignEdit I) => I.SelectHard())
                ))).TextColor = M.m<CampaignEdit>(new Func<CampaignEdit, Color>((CampaignEdit I) => I.Options.DifficultyPreset == DifficultySettings.Hard ? Color.green : Color.white));
                ((SubjectiveButton<CampaignEdit>)((ScreenSegmentStandardHorizontal)screenSegmentStandardHorizontal).AddInterpretter<SubjectiveButton<CampaignEdit>>(new SubjectiveButton<CampaignEdit>(
                    this._focus, 
                    M.m<CampaignEdit>(CampaignEditPanel._locFile.Get("Button_VeryHard", "Very Hard")), 
                    M.mEvalOnce<CampaignEdit>(new Func<CampaignEdit, IToolTip>((CampaignEdit I) => I.DefineVeryHard())), 
                    null, 
                    new Action<CampaignEdit>((CampaignEdit I) => I.SelectVeryHard())
                ))).TextColor = M.m<CampaignEdit>(new Func<CampaignEdit, Color>((CampaignEdit I) => I.Options.DifficultyPreset == DifficultySettings.VeryHard ? Color.green : Color.white));
                // The gap separating the named presets from the custom button sits inside the
                // IsRunTime check, so the runtime row, which has only one button, gets no gap.
                screenSegmentStandardHorizontal.AddInterpretter<Blank>(new Blank(40f));
            }
            ((SubjectiveButton<CampaignEdit>)screenSegmentStandardHorizontal.AddInterpretter<SubjectiveButton<CampaignEdit>>(new SubjectiveButton<CampaignEdit>(
                this._focus, 
                M.m<CampaignEdit>(CampaignEditPanel._locFile.Get("Button_UseCustomSettings", "Use custom settings")), 
                M.mEvalOnce<CampaignEdit>(new Func<CampaignEdit, IToolTip>((CampaignEdit I) => I.DefineCustom())), 
                null, 
                new Action<CampaignEdit>((CampaignEdit I) => I.SelectCustom())
            ))).TextColor = M.m<CampaignEdit>(new Func<CampaignEdit, Color>((CampaignEdit I) => I.Options.DifficultyPreset == DifficultySettings.Custom ? Color.green : Color.white));
            screenSegmentStandardHorizontal.SpaceBelow = 40f;
        }
        /// <summary>
        /// While running, shows the difficulty recorded in the campaign header of Options.Instance,
        /// not Options.DifficultyPreset. Before launch the segment is still created but holds
        /// nothing except its space below.
        /// </summary>
        private void DisplayExperience()
        {
            ScreenSegmentStandard screenSegmentStandard = base.CreateStandardSegment(InsertPosition.Start);
            if (this._focus.IsRunTime)
            {
                screenSegmentStandard.AddInterpretter<SubjectiveDisplay<CampaignEdit>>(new SubjectiveDisplay<CampaignEdit>(
                    this._focus, 
                    M.m(new Func<CampaignEdit, string>((CampaignEdit I) => CampaignEditPanel._locFile.Format("Display_CurrentlyInDifficulty", "You are currently in {0} difficulty", new object[] { I.Options.Instance.Header.CampaignHeader.Difficulty }))), 
                    M.m(new Func<CampaignEdit, IToolTip>((CampaignEdit I) => new ToolTip(CampaignEditPanel._locFile.Get("Display_CurrentlyInDifficulty_Tip", "The difficulty level logged in the campaign save. Once it changes to custom it cannot change back"), 200f)))
                ));
            }
            screenSegmentStandard.SpaceBelow = 40f;
        }
        /// <summary>
        /// Only called before launch. The display text comes from GetLaunchingNotes on the focus,
        /// and the button starts the campaign.
        /// </summary>
        private void LaunchOptions()
        {
            base.CreateHeader(CampaignEditPanel._locFile.Get("Header_Launch", "Launch"), new ToolTip(CampaignEditPanel._locFile.Get("Header_Launch_Tip", "Launch your new campaign"), 200f), InsertPosition.Start);
            ScreenSegmentStandard screenSegmentStandard = base.CreateStandardSegment(InsertPosition.Start);
            screenSegmentStandard.AddInterpretter<SubjectiveDisplay<CampaignEdit>>(new SubjectiveDisplay<CampaignEdit>(
                this._focus, 
                M.m(new Func<CampaignEdit, string>((CampaignEdit I) => I.GetLaunchingNotes())), 
                M.m<CampaignEdit>(new ToolTip(CampaignEditPanel._locFile.Get("Display_ConfirmationOf", "Confirmation of your difficulty, and eligability for scoreboards."), 200f))
            ));
            screenSegmentStandard.AddInterpretter<SubjectiveButton<CampaignEdit>>(new SubjectiveButton<CampaignEdit>(
                this._focus, 
                M.m<CampaignEdit>(CampaignEditPanel._locFile.Get("Button_NewCampaign", "Begin a new campaign")), 
                M.m<CampaignEdit>(new ToolTip(CampaignEditPanel._locFile.Get("Button_NewCampaign_Tip", "Launch the campaign. Remember that custom difficulties do not qualify for scoreboards"), 200f)), 
                null, 
                new Action<CampaignEdit>((CampaignEdit I) => {
                    // BeginCampaign runs before the window is closed. If it throws, CloseWindow is
                    // never reached and the window stays open.
                    I.BeginCampaign();
                    base.Window.CloseWindow();
                })
            ));
            screenSegmentStandard.SpaceBelow = 40f;
        }
        /// <summary>
        /// The header and the segment both carry a condition on DifficultyPreset being Custom, so
        /// they are hidden for any named preset. Each bar is further gated by its own AllowEdit
        /// flag in the instance's CommonSettings; a bar whose flag is false stays hidden even in
        /// custom mode. Each bar reads its value from Options, writes the chosen value straight
        /// back to that same field, and takes its label from the matching Describe method.
        /// </summary>
        private void DoCustom()
        {
            ScreenSegmentHeader screenSegmentHeader = base.CreateHeader(CampaignEditPanel._locFile.Get("Header_CustomSettings", "Custom settings"), new ToolTip(CampaignEditPanel._locFile.Get("Header_CustomSettings_Tip", "Customise your custom difficulty setting"), 200f), InsertPosition.Start);
            screenSegmentHeader.SetConditionalDisplay(new Func<bool>(() => this._focus.Options.DifficultyPreset == DifficultySettings.Custom));
            ScreenSegmentStandard screenSegmentStandard = base.CreateStandardSegment(InsertPosition.Start);
            screenSegmentStandard.SetConditionalDisplay(new Func<bool>(() => this._focus.Options.DifficultyPreset == DifficultySettings.Custom));
            // Damage difficulty, bounded by 0.2 and 5, stored in Options.DamageDifficulty and
            // shown only when DifficultyDamageModifierAllowEdit is set.
            screenSegmentStandard.AddInterpretter<SubjectiveFloatClampedWithBar<CampaignEdit>>(new SubjectiveFloatClampedWithBar<CampaignEdit>(
                M.m<CampaignEdit>(0.2f), 
                M.m<CampaignEdit>(5f), 
                M.m(new Func<CampaignEdit, float>((CampaignEdit I) => I.Options.DamageDifficulty)), 
                M.m<CampaignEdit>(0.1f), 
                this._focus, 
                M.m(new Func<CampaignEdit, string>((CampaignEdit I) => I.DescribeDamageDifficulty())), 
                new Action<CampaignEdit, float>((CampaignEdit I, float f) => I.Options.DamageDifficulty = f), 
                null, 
                M.m<CampaignEdit>(new ToolTip(CampaignEditPanel._locFile.Get("Bar_DamageDifficulty_Tip", "Increases enemy damage and decreases your damage. If you set this to 5 you'll do 25 times less damage than the enemy. If you set it to 0.2 you'll do 25 times more damage. 1 is the default value."), 200f))
            )).SetConditionalDisplayFunction(new Func<bool>(() => this._focus.Options.Instance.Header.CommonSettings.DifficultyDamageModifierAllowEdit));
            // Enemy HQ growth, bounded by 0.25 and 2, gated by FactionHqGrowFactorAllowEdit.
            screenSegmentStandard.AddInterpretter<SubjectiveFloatClampedWithBar<CampaignEdit>>(new SubjectiveFloatClampedWithBar<CampaignEdit>(
                M.m<CampaignEdit>(0.25f), 
                M.m<CampaignEdit>(2f), 
                M.m(new Func<CampaignEdit, float>((CampaignEdit I) => I.Options.EnemyHqGrowth)), 
                M.m<CampaignEdit>(0.05f), 
                this._focus, 
                M.m(new Func<CampaignEdit, string>((CampaignEdit I) => I.DescribeEnemyGrowth())), 
                new Action<CampaignEdit, float>((CampaignEdit I, float f) => I.Options.EnemyHqGrowth = f), 
                null, 
                M.m<CampaignEdit>(new ToolTip(CampaignEditPanel._locFile.Get("Bar_EnemyGrowthFactor_Tip", "The rate at which enemy forces grow, high numbers result in lots of fleets and fast fortification of enemy lands"), 200f))
            )).SetConditionalDisplayFunction(new Func<bool>(() => this._focus.Options.Instance.Header.CommonSettings.FactionHqGrowFactorAllowEdit));
            // Resource from destroyed enemy blocks uses a much narrower range, 0 to 0.1, with
            // 0.001 in place of the 0.1 or 0.05 passed to the other bars. It is gated by
            // EnemyBlockDestroyedResourceDropAllowEdit.
            screenSegmentStandard.AddInterpretter<SubjectiveFloatClampedWithBar<CampaignEdit>>(new SubjectiveFloatClampedWithBar<CampaignEdit>(
                M.m<CampaignEdit>(0f), 
                M.m<CampaignEdit>(0.1f), 
                M.m(new Func<CampaignEdit, float>((CampaignEdit I) => I.Options.ResourceFromEnemyBlocksDestroyed)), 
                M.m<CampaignEdit>(0.001f), 
                this._focus, 
                M.m(new Func<CampaignEdit, string>((CampaignEdit I) => I.DescribeResourceFromEnemyBlocksDestroyed())), 
                new Action<CampaignEdit, float>((CampaignEdit I, float f) => I.Options.ResourceFromEnemyBlocksDestroyed = f), 
                null, 
                M.m<CampaignEdit>(new ToolTip(CampaignEditPanel._locFile.Get("Bar_ResourceGiven_Tip", "Setting this low will mean that destroying enemies in combat returns very low amounts of resource"), 200f))
            )).SetConditionalDisplayFunction(new Func<bool>(() => this._focus.Options.Instance.Header.CommonSettings.EnemyBlockDestroyedResourceDropAllowEdit));
            // Enemy design difficulty, bounded by 0 and 3, gated by
            // DesignDifficultyWeightingAllowEdit.
            screenSegmentStandard.AddInterpretter<SubjectiveFloatClampedWithBar<CampaignEdit>>(new SubjectiveFloatClampedWithBar<CampaignEdit>(
                M.m<CampaignEdit>(0f), 
                M.m<CampaignEdit>(3f), 
                M.m(new Func<CampaignEdit, float>((CampaignEdit I) => I.Options.EnemyDesignDifficulty)), 
                M.m<CampaignEdit>(0.1f), 
                this._focus, 
                M.m(new Func<CampaignEdit, string>((CampaignEdit I) => I.DescribeEnemyDesignDifficulty())), 
                new Action<CampaignEdit, float>((CampaignEdit I, float f) => I.Options.EnemyDesignDifficulty = f), 
                null, 
                M.m<CampaignEdit>(new ToolTip(CampaignEditPanel._locFile.Get("Bar_EnemyDesignDifficulty_Tip", "When set low the AI will build vehicles you can handle quite easily. At high values the AI will try to build vehicles that will really challenge you."), 200f))
            )).SetConditionalDisplayFunction(new Func<bool>(() => this._focus.Options.Instance.Header.CommonSettings.DesignDifficultyWeightingAllowEdit));
            screenSegmentStandard.SpaceBelow = 40f;
        }
    }
}
