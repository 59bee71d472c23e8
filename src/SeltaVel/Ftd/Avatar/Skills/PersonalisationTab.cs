/*
 * Provides the character sheet screen for personal flags and the blueprint signature. Build lays
 * out text inputs for the small and large flag sources, a toggle to use them, a signature input,
 * and previews of both emblems. While the screen is active, each late update applies the custom
 * emblems to the player's team faction, or resets that faction's art when the toggle is off. Flag
 * posts are redrawn only when the faction reports that its art actually changed.
 */
using System;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Core;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Core.Help;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Skills
{
    public class PersonalisationTab : SuperScreen<CharacterSheet> 
	{
        public static ILocFile _locFile = Loc.GetFile("Avatar_Skills_CharacterSheetGUI");
        Color _dullFlag;

        public PersonalisationTab(ConsoleWindow window, CharacterSheet focus) : base(window, focus)
        {
            // Multiplying gray (0.5, 0.5, 0.5, 1) by 0.5 gives (0.25, 0.25, 0.25, 0.5), a darker
            // and half-transparent tint used for the previews when custom flags are off.
            _dullFlag = Color.gray * 0.5f;
           
            Name = new Content(_locFile.Get("Button_Flags/AuthorTag", "Flags / author tag"), new ToolTip(_locFile.Get("Button_Flags/AuthorTag_Tip", "Chose a personalised flag to represent your faction, and adjust your vehicle authoring tag.")));
        }

        public override void LateUpdateWhenActive()
        {
            // Runs every late update while the screen is active, so whatever the toggle and
            // emblems currently hold is pushed to the faction continuously.
            bool artChanged = false;

            if (_focus.CustomisationModule.Flags.UseOwnFlags)
            {
                artChanged = FactionSpecifications.i.GetFaction(GAME_STATE.MyTeam).OverrideArt(_focus.CustomisationModule.Flags.EmblemSmall, _focus.CustomisationModule.Flags.EmblemLarge);

            }
            else
            {
                artChanged = FactionSpecifications.i.GetFaction(GAME_STATE.MyTeam).ResetArt();
            }

            // OverrideArt and ResetArt report whether anything changed, which keeps UpdateAllArt
            // from running on every frame.
            if (artChanged)
            {
                AIFlagPost.UpdateAllArt();
            }
        }


        public override void Build()
        {
            ScreenSegmentStandard flagSourceSegment = CreateStandardSegment();
            flagSourceSegment.SpaceAbove = 30f;
            // The help text fills in the player imagery directory, the place where "#" images are
            // looked up.
            flagSourceSegment.AddInterpretter(StringDisplay.Quick(_locFile.Format("Display_HashtagSystem", "Flags, like projector images, can be defined using either web URL or the \"hashtag system\". If you place an image file in {0} called #MyImage.jpg you can then use it as a flag by entering \"#MyImage\" into the fields below. You may need to restart the game after adding a file to this directory in order for the game to recognize it.", Constants.Get.PermanentPaths.PlayerImageryDir())));
            // Each flag input reads its current web source and writes through the Flags setter,
            // not by assigning the field directly.
            flagSourceSegment.AddInterpretter(TextInput<CharacterSheet>.Quick(_focus, M.m((CharacterSheet I) => I.CustomisationModule.Flags.WebSourceSmall), _locFile.Get("Input_MapMarker","Map marker"), new ToolTip(_locFile.Get("Input_MapMarker_Tip", "Define your small flag image. This is used on the map to mark your fleet locations.")), (I, s) => I.CustomisationModule.Flags.SetWebSourceSmall(s)));
            flagSourceSegment.AddInterpretter(TextInput<CharacterSheet>.Quick(_focus, M.m((CharacterSheet I) => I.CustomisationModule.Flags.WebSourceLarge), _locFile.Get("Input_Flag","Flag"), new ToolTip(_locFile.Get("Input_Flags_Tip", "Define your large flag image. This is used on in game flags, as well as in the diplomacy screens.")), (I, s) => I.CustomisationModule.Flags.SetWebSourceLarge(s)));
            // The toggle has no tooltip, and it both reads and writes UseOwnFlags. That same field
            // is checked by LateUpdateWhenActive and the preview tints.
            flagSourceSegment.AddInterpretter(SubjectiveToggle<CharacterSheet>.Quick(_focus, _locFile.Get("Toggle_CustomFlag","Enable your custom flag (when applicable)"), null, (I, b) => I.CustomisationModule.Flags.UseOwnFlags = b, (I) => I.CustomisationModule.Flags.UseOwnFlags));
           
            ScreenSegmentStandard signatureSegment = CreateStandardSegment();
            signatureSegment.SpaceAbove = 30f;
            signatureSegment.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_Signature", "Define your signature. Your signature is saved into your blueprints so that other people who receive your blueprints will know who made it. You can view a vehicle's author details by pressing V to bring up the construct info UI.")));
            // The typed name is cleaned by CleanStringFilenameNoFullStop and then passed to
            // ShortenString with 32 before it is stored as CreatorName.
            signatureSegment.AddInterpretter(TextInput<CharacterSheet>.Quick(_focus, M.m((CharacterSheet I) => I.ProgressionModule.CreatorName), _locFile.Get("Input_Signature","Signature"), new ToolTip(_locFile.Get("Input_Signature_Tip", "Select a creator name to stamp into the blueprints you create. If you leave this empty your profile name will be used.")), (I, s) => I.ProgressionModule.CreatorName = s.CleanStringFilenameNoFullStop().ShortenString(32, "")));
           
            ScreenSegmentStandardHorizontal previewSegment = CreateStandardHorizontalSegment();
            previewSegment.SqueezeSides = true;
            previewSegment.SpaceAbove = 50f;
            // The marker preview takes a quarter of the row width and the flag preview takes half.
            // Both tints are re-read from UseOwnFlags, so the previews dim as soon as the toggle
            // is switched off.
            previewSegment.AddInterpretter(new TextureDisplayScaled(M.m(() => _focus.CustomisationModule.Flags.EmblemSmall), M.m(new ToolTip(_locFile.Get("Texture_Marker_Tip", "The map marker")))) { WidthFactor = 0.25f }).Color = M.m(() => _focus.CustomisationModule.Flags.UseOwnFlags ? Color.white : _dullFlag);
            previewSegment.AddInterpretter(new TextureDisplayScaled(M.m(() => _focus.CustomisationModule.Flags.EmblemLarge), M.m(new ToolTip(_locFile.Get("Texture_Flag_Tip", "The flag")))) { WidthFactor = 0.5f }).Color = M.m(() => _focus.CustomisationModule.Flags.UseOwnFlags ? Color.white : _dullFlag);
        }

    }
}
