/*
 * Builds a lore book window from faction data, with one page per faction. LoreBook makes a
 * LoreSegment for each faction. LoreBookUi opens a window with two tabs: a contents screen that
 * lists the pages and a single page screen. The page screen shows whichever segment a shared
 * LoreSegmentPointer holds. A contents button calls OpenThisPage on the governing UI, which sets
 * the pointer, rebuilds the page screen, switches to it and starts that section's music. The page
 * tab stays hidden until a segment has been chosen.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.ImageFinder;
using SeltaVel.Core.Help;
using SeltaVel.Core.Attributes;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Effects.MusicManagers;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ui.Consoles.Windows;

namespace SeltaVel.Ftd.LoreBook
{
    /// <summary>
    /// Contents tab that lists every page of the focused LoreBook as clickable rows.
    /// </summary>
    public class LoreBookIndex : SuperScreen<LoreBook>
    {
        /// <summary>
        /// Loaded once by the static constructor and shared by all instances.
        /// </summary>
        public static ILocFile _locFile;

        static LoreBookIndex()
        {
            _locFile = Loc.GetFile("Lore_LoreBookIndex");
        }
        
        public LoreBookIndex(ConsoleWindow window, LoreBook focus) : base(window, focus)
        {
            // The tab name is fixed here, unlike LoreBookSegment, which works out its name on each
            // access.
            Name = new Content(_locFile.Get("Section_Contents", "Contents"), new ToolTip(_locFile.Get("Section_Contents_Tip", "The contents page")));
        }

        public override void Build()
        {
            CreateSpace(30);
            
            // Page numbers start at 1 and follow the order of Pages, so the rows read ...1, ...2,
            // ...3.
            int index = 1;
            foreach (LoreSegment c in _focus.Pages)
            {
                // Each row holds two buttons bound to the same segment, the section name and the
                // page number, with a blank spacer between them; either one opens the section.
                ScreenSegmentStandardHorizontal standard = CreateStandardHorizontalSegment();
                standard.AddInterpretter<SubjectiveButton<LoreSegment>>(SubjectiveButton<LoreSegment>.Quick(c, $"{c.SectionName}...", new ToolTip( _locFile.Get("Button_Open_Tip", "Open this section") ), I =>OpenThis(I)))
                    .Style = M.m<LoreSegment>(ConsoleStyles.Instance.Styles.Display.DisplayText);

                standard.AddInterpretter<Blank>(new Blank());
                // The post-increment shows the current number and then advances it, so the first
                // row shows "...1" and leaves index at 2.
                standard.AddInterpretter<SubjectiveButton<LoreSegment>>(SubjectiveButton<LoreSegment>.Quick(c, $"<i>...{index++}</i>", new ToolTip(_locFile.Get("Button_Open_Tip", "Open this section")), I => OpenThis(I)))
                    .Style = M.m<LoreSegment>(ConsoleStyles.Instance.Styles.Display.DisplayText);
            }

            CreateSpace(30);
        }

        /// <summary>
        /// Relies on the window's governing UI being a LoreBookUi, so that the pointer update, page
        /// rebuild and tab switch all happen in one place.
        /// </summary>
        private void OpenThis(LoreSegment loreSegment)
        {
            (Window._governingUi as LoreBookUi).OpenThisPage(loreSegment);
        }
    }

    /// <summary>
    /// One page screen reused for every section; it shows whatever segment the shared pointer
    /// currently refers to.
    /// </summary>
    public class LoreBookSegment : SuperScreen<LoreSegmentPointer>
    {
        public static ILocFile _locFile;

        static LoreBookSegment()
        {
            _locFile = Loc.GetFile("Lore_LoreBookSegment");
        }
        
        public LoreBookSegment(ConsoleWindow window, LoreSegmentPointer focus) : base(window, focus)
        {

        }

        public override Action OnSelectTab => OnSelect;

        /// <summary>
        /// Plays the selected section's music, with the request multiplied by 10000 before it is
        /// triggered under the "Lore" key; it does nothing while no segment is set.
        /// </summary>
        private void OnSelect()
        {
            if (_focus.Segment != null)
            {
                MusicRequest request = new MusicRequest(_focus.Segment.MusicCode);
                request.Multiply(10000f);
                AdvMusicPlayer.GetSingleton().TriggerSpecial(request, "Lore");
            }
        }

        /// <summary>
        /// Computed on every access so the tab label follows the pointer; it is empty content when
        /// no segment is set.
        /// </summary>
        public override Content Name
        {
            get
            {
                if (_focus.Segment != null)
                {
                    return new Content(_focus.Segment.SectionName, new ToolTip(_locFile.Get("Section_Page_Tip" , "View this page")));
                }

                return new Content("", new ToolTip(""));
            }
        }

        /// <summary>
        /// Keeps the page tab hidden until OpenThisPage has assigned a segment.
        /// </summary>
        public override bool Visible => _focus.Segment != null;

        private ScreenSegmentBackgroundImage _backgroundSeg;
        
        /// <summary>
        /// Repeats the image lookup on every late update while the tab is active, and replaces the
        /// background only when GetImage reports success, so a failed lookup leaves the previous
        /// image in place.
        /// </summary>
        public override void LateUpdateWhenActive()
        {
            if (ImageFinder.GetImage(_focus.Segment.ImageCode, out Texture2D t))
            {
                _backgroundSeg.SetImage = t;
            }
        }

        public override void Build()
        {
            // Each rebuild makes a new background segment and overwrites the field, so
            // LateUpdateWhenActive and the colour lambda always use the latest one.
            _backgroundSeg = new ScreenSegmentBackgroundImage(this);
            _backgroundSeg._drawer.MouseOverLowerAlpha = true;
            AddSegment(_backgroundSeg, InsertPosition.Top);

            // Text is read through the pointer at display time (empty when none is set). Text
            // alpha is 1 minus the image's last alpha, so an image drawn at 0.3 alpha leaves the
            // text at 0.7: text fades as the image becomes opaque.
            _backgroundSeg.AddInterpretter<SubjectiveDisplay<LoreSegmentPointer>>(SubjectiveDisplay<LoreSegmentPointer>.Quick(_focus, M.m<LoreSegmentPointer>(I =>
                {
                    if (I.Segment != null)
                    {
                        return I.Segment.Text;
                    }
                    return "";
                })
            )).TextColor = M.m<LoreSegmentPointer>(I => new Color(1f, 1f, 1f, 1f - _backgroundSeg.LastAlphaOfImage));
        }
    }

    /// <summary>
    /// Pages follow the order of FactionSpecifications.i.Factions. Every page gets the same fixed
    /// image code, with music tags, description text and name taken from its faction.
    /// </summary>
    public class LoreBook
    {
        public List<LoreSegment> Pages = new List<LoreSegment>();

        public LoreBook()
        {
            foreach (FactionSpecificationFaction faction in FactionSpecifications.i.Factions)
            {
                Pages.Add(new LoreSegment()
                {
                    ImageCode = "#sinnersluck",
                    MusicCode = faction.SongHashTags,
                    Text = faction.Description.ToString(),
                    SectionName = faction.Name
                });

            }
        }
    }

    public class LoreBookUi : ConsoleUi<LoreBook>
    {
        public static ILocFile _locFile;
        
        private LoreBookIndex _index;

        private LoreSegmentPointer _pointer;
        private LoreBookSegment _page;

        static LoreBookUi()
        {
            _locFile = Loc.GetFile("Lore_LoreBookUI");
        }

        public LoreBookUi(LoreBook book) : base(book)
        {
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            // The window title is formatted with the current planet's header name.
            var window = NewWindow(0, _locFile.Format("WindowTitle" , "The lore of {0}" , Planet.i.File.Header.Name), WindowSizing.GetCentralHuge());
            window.DisplayTextPrompt = false;
            _index = new LoreBookIndex(window, _focus);
            // The pointer starts empty, which keeps the page tab invisible until a section is
            // opened.
            _pointer = new LoreSegmentPointer();
            _page = new LoreBookSegment(window, _pointer);

            // The contents screen is passed first, ahead of the page screen.
            window.SetMultipleTabs(_index, _page);
            return window;
        }

        /// <summary>
        /// The pointer is set first so that the rebuild reads the new segment. The screen is then
        /// switched, and OnSelectTab is invoked so the section's music is triggered.
        /// </summary>
        public void OpenThisPage(LoreSegment loreSegment)
        {
            _pointer.Segment = loreSegment;
            _page.RebuildScreenOnly();
            Windows[0].Screen = _page;
            _page.OnSelectTab?.Invoke();
        }
    }

    /// <summary>
    /// Mutable holder shared by the UI and the page screen, so one screen instance can switch
    /// between segments.
    /// </summary>
    public class LoreSegmentPointer
    {
        public LoreSegment Segment { get; set; }
    }

    public class LoreSegment
    {
        public string SectionName { get; set; }
        public string ImageCode { get; set; }
        public string MusicCode { get; set; }
        public string Text { get; set; }
    }

}
