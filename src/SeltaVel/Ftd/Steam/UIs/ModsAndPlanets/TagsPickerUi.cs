/*
 * Builds the shared workshop settings controls used by the mod and planet upload tabs: title and
 * description text inputs, plus a table of tag toggles with a summary of the chosen tags. Each
 * control writes straight into the object or list it was given. Every edit handler first asks the
 * ILocked object whether publishing is locked and skips the write if so, while the fade-out
 * reflects the same flag. The lock is read at the moment of each edit, so it may change after the
 * controls are built.
 */
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Core.UserInterfaces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets
{
    public static class TagsPickerUi
    {
        //  ------------------------------

        public static ILocFile _locFile;

        //  ------------------------------
       
        static TagsPickerUi()
        {
            _locFile = Loc.GetFile("Modding_Create_TagsPickerUI");
        }

        //  ------------------------------

        public static void TitleAndDescription(IScreenSegment segment,  ILocked locked, ISubscription subscription)
        {
            segment.AddInterpretter(new TextInput<ISubscription>(subscription, M.m<ISubscription>(I => I.Title), _locFile.Get("Input_WorkshopTitle", "Workshop Title", true), _locFile.Get("Input_WorkshopTitle_Tip", "The name of the item on the workshop", true),
                (I, s) =>
                {
                    if (!locked.PublishingLocked)
                    {
                        // Only the title passes through Strings.CleanString; the description is
                        // stored as typed.
                        I.Title = Strings.CleanString(s);
                    }
                }))
                    .FadeOut = M.m<ISubscription>(I => locked.PublishingLocked);

            segment.AddInterpretter(new TextInput<ISubscription>(subscription, M.m<ISubscription>(I => I.Description), _locFile.Get("Input_WorkshopDescription", "Workshop Description", true), _locFile.Get("Input_WorkshopDescription_Tip", "The description of the workshop item", true),
                (I, s) =>
                {
                    if (!locked.PublishingLocked)
                    {
                        I.Description = s;
                    }
                }))
                    .FadeOut = M.m<ISubscription>(I => locked.PublishingLocked);
        }

        //  ------------------------------

        public static void PickTags(ConsoleUiScreen screen, ILocked locked, List<string> available, List<string> tagsList)
        {
            // The tag toggles go in a table segment with a dark header background.
            ScreenSegmentTable s1 = screen.CreateTableSegment(5, 30);
            s1.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
            s1.NameWhereApplicable = _locFile.Get("Table_Tags", "Tags", true);
            s1.SqueezeTable = false;

            // There is one toggle per available tag, in list order, and each toggle's label and
            // value are the tag string itself.
            for (int i = 0; i < available.Count; i++)
            {
                string tag = available[i];
                // The ticked state is read back from tagsList, so tags already on the upload, such
                // as the constructor's defaults, start ticked.
                s1.AddInterpretter(SubjectiveToggle<string>.Quick(tag, tag, new ToolTip(_locFile.Get("Toggle_Tag_Tip", "Add or remove this tag from your item", true), 200f),
                        (s, b) =>
                        {
                            if (!locked.PublishingLocked)
                            {
                                if (b)
                                {
                                    // Turning a tag on adds it only if absent, so repeated
                                    // toggling never duplicates it. Turning it off removes the
                                    // first occurrence and does nothing if the tag is not there.
                                    if (!tagsList.Contains(s))
                                    {
                                        tagsList.Add(s);
                                    }
                                }
                                else
                                {
                                    tagsList.Remove(s);
                                }
                            }
                        },
                        s => tagsList.Contains(s)))
                    .FadeOut = M.m<string>(I => locked.PublishingLocked);
            }


            ScreenSegmentStandard s2 = screen.CreateStandardSegment();
            // Shows the chosen tags in italics, joined by Strings.CommaSeparate in the order they
            // sit in the list.
            s2.AddInterpretter(SubjectiveDisplay<List<string>>.Quick(tagsList, M.m<List<string>>(I => "<i>" + Strings.CommaSeparate(I, s => s) + "</i>"),
                _locFile.Get("Display_TagsList_Tip", "The list of tags you're using", true)));
        }
    }
}
