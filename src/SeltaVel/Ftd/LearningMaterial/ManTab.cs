/*
 * Renders the page selected in a ManTabSubject as a vertical run of segments, and registers itself
 * as the subject's Tab so that page changes rebuild it. Each HeaderAndParagraph becomes an
 * animated GIF, a loaded image, a bare header, or a header over indented text, chosen by markers
 * in its header. GIF readers are recorded in the subject's AllGifs so PageSelected can release
 * them when the page changes. While a knowledge guide is Primed, two buttons are appended that set
 * the guide state and close the window.
 */
using System;
using SeltaVel.Core.Gifs.Reader;
using SeltaVel.Core.Help;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;
using UnityEngine.UI;
using SeltaVel.Ui.Consoles.Interpretters;
using Debug = System.Diagnostics.Debug;
using Object = UnityEngine.Object;

namespace SeltaVel.Ftd.LearningMaterial
{
    public class ManTab : SuperScreen<ManTabSubject>
    {
	    public ManTab( ConsoleWindow window, ManTabSubject focus) : base(window, focus)
	    {
	        // This back-reference is what lets ManTabSubject.PageSelected call RebuildScreenOnly
	        // on this screen.
	        focus.Tab = this;
	    }


        public override Content Name
	    {
	        get
	        {
	            if( _focus.SelectedTab != null)
	                return new Content(_focus.SelectedTab.ComponentId.Name,new ToolTip(_focus.SelectedTab.Description.ToString(),200));
                // With no page selected, the tab label is a dash and its tooltip prompts the user
                // to pick a subject.
                return new Content("-",new ToolTip(_locFile.Get("Section_Select_Tip", "Select a subject"),200));
	        }
	    }

        public override void Build()
		{
		    // Clears the old page's segments so a rebuild after a page change doesn't append to
		    // them.
		    ClearAndReset();
            if( _focus.SelectedTab == null )
            {
                CreateStandardSegment().AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_PickASubject", "Pick a subject to find out more")));
            }
            else
            {
                foreach (HeaderAndParagraph contents in _focus.SelectedTab.Contents)
                {
                    // The markers are matched against ScrapableEnglish, not the displayed header
                    // text. A header containing both "GIF" and "IMG" takes this GIF branch.
                    if (contents.Header.ScrapableEnglish.Contains("GIF"))
                    {
                        string line = contents.Header.ScrapableEnglish;
                        // If no bracketed path is found, the entry is skipped entirely, and its
                        // paragraph is not shown either.
                        if (line.ContentsOfSquareBrackets(out string gifPath))
                        {
                            GifReaderResources resources = new GifReaderResources(gifPath);
                            // Recorded so the next PageSelected can call FinishedWith on this
                            // reader before the page is rebuilt.
                            _focus.AllGifs.Add(resources);
                            AddSegment(new ScreenSegmentGif(this, resources), 0);

                            // The entry's paragraph becomes a centred caption beneath the
                            // animation, with 20 units of space before the next entry.
                            ScreenSegmentStandardHorizontal captionSegment = CreateStandardHorizontalSegment();
                            ((StringDisplay)captionSegment.AddInterpretter(StringDisplay.Quick(contents.Paragraph.ToString())))
                                .Justify = TextAnchor.MiddleCenter;

                            captionSegment.SpaceBelow = 20f;
                        }
                    }
                    else if (contents.Header.ScrapableEnglish.Contains("IMG"))
                    {
                        string line = contents.Header.ScrapableEnglish;
                        if (line.ContentsOfSquareBrackets(out string imgPath))
                        {
                            // Resources.Load returns null when no Texture2D exists at that path.
                            // In that case neither the image nor its caption is added.
                            var foregroundImage = Resources.Load<Texture2D>(imgPath);
                            
                            if (foregroundImage != null)
                            {
                                ScreenSegmentStandardHorizontal segment = CreateStandardHorizontalSegment();
                                segment.SqueezeSides = true;
                                segment.AddInterpretter(new TextureDisplayScaled(foregroundImage.m(), null));

                                ScreenSegmentStandardHorizontal captionSegment = CreateStandardHorizontalSegment();
                                ((StringDisplay) captionSegment.AddInterpretter(StringDisplay.Quick(contents.Paragraph.ToString())))
                                    .Justify = TextAnchor.MiddleCenter;

                                captionSegment.SpaceBelow = 20f;
                            }
                        }
                    }
                    else
                    {
                        // A header with an empty paragraph becomes a section header. Otherwise the
                        // header sits left-aligned above its paragraph.
                        if (string.IsNullOrEmpty(contents.Paragraph.ToString()))
                        {
                            CreateHeader(contents.Header.ToString(), null);
                        }
                        else
                        {
                            var headerSegment = CreateStandardSegment();
                            var h = (StringDisplay) headerSegment.AddInterpretter(StringDisplay.Quick(contents.Header.ToString()));
                            h.Justify = TextAnchor.MiddleLeft;

                            ScreenSegmentStandardHorizontal segment = CreateStandardHorizontalSegment();
                            // Indents the paragraph by a tenth of Screen.width, read when Build
                            // runs. For example, a width of 1920 gives a 192-wide blank.
                            segment.AddInterpretter(new Blank(Screen.width/10f));
                            var p = (StringDisplay) segment.AddInterpretter(StringDisplay.Quick(contents.Paragraph.ToString()));
                            p.Justify = TextAnchor.MiddleLeft;

                            segment.SpaceBelow = 10f;
                        }
                    }
                }
            }

		    // The guide buttons are added only in the Primed state, after the page content.
		    if( _focus.CurrentKnowledgeGuideState == KnowledgeGuideState.Primed )
		    {
		        ScreenSegmentStandardHorizontal knowledgeGuideNextOrMany = CreateStandardHorizontalSegment();
		        knowledgeGuideNextOrMany.SpaceBelow = 40f;
		        knowledgeGuideNextOrMany.SpaceAbove = 40f;

                knowledgeGuideNextOrMany.AddInterpretter(SubjectiveButton<ManTabSubject>.Quick(_focus, _locFile.Get("Button_FinishedReading", "I'm finished reading, next tutorial please!"), new ToolTip(_locFile.Get("Tip_MoveToNextTutorial", "Move to the next tutorial."), 200), delegate(ManTabSubject I)
                {
                    // Done is set before CloseWindow, so the state has already changed when the
                    // window closes.
                    _focus.CurrentKnowledgeGuideState = KnowledgeGuideState.Done;
                    Window.CloseWindow();
                }));

                knowledgeGuideNextOrMany.AddInterpretter(SubjectiveButton<ManTabSubject>.Quick(_focus, _locFile.Get("Button_MaybeLater", "...maybe later"), new ToolTip(_locFile.Get("Tip_CloseManual", "Close the manual and cancel the progression through the tutorial content. You can always restart it later."), 200), delegate(ManTabSubject I)
                {
                    // Tired marks the guide as stopped by the reader rather than finished.
                    _focus.CurrentKnowledgeGuideState = KnowledgeGuideState.Tired;
                    Window.CloseWindow();
                }));


            }
		}

        /// <summary>
        /// Loaded once by the static constructor.
        /// </summary>
        public static ILocFile _locFile;

        static ManTab()
        {
            _locFile = Loc.GetFile("Manual_Tab");
        }
    }
}
