/*
 * One browser tab that shows a single wiki page and moves between pages in place. Build lays out
 * parent links at the top, then the page's content, then sibling links, then child links. LinkTo
 * swaps the focused page and asks the screen to rebuild, so the same tab shows the new page.
 */
namespace SeltaVel.Ftd.LearningMaterial.Wiki
{
    using System.Linq;
    using Localisation.Runtime.FileManagers.Files;
    using Ui.Consoles;
    using Ui.Consoles.Interpretters;
    using Ui.Consoles.Interpretters.Simple;
    using Ui.Consoles.Interpretters.Subjective.Buttons;
    using Ui.Consoles.Segments;
    using Ui.Tips;
    using Localisation;

    public class WikiTab : SuperScreen<Page>
    {
        public static ILocFile _locFile;

        static WikiTab()
        {
            _locFile = Loc.GetFile("Wiki_WikiTab");
        }

        /// <summary>
        /// The tab title follows the focused page's name.
        /// </summary>
        public override Content Name => new Content(_focus.Name, new ToolTip(_locFile.Get("Tab_ViewThisTab", "View this tab"), 200f));

        public WikiTab(ConsoleWindow window, Page focus) : base(window, focus)
        {
        }

        public override void Build()
        {
            // The window title follows the page as well.
            Window.Name = _focus.Name;

            ScreenSegmentStandardHorizontal s = CreateStandardHorizontalSegment();

            // Parent links are downward links whose target is this page, and each button leads
            // back to the source page.
            foreach (var link in _focus.Links.Where(t => t.ToPage == _focus && t.Sideways == false))
            {
                s.AddInterpretter(SubjectiveButton<Link>.Quick(link, link.FromPage.Name, new ToolTip(_locFile.Get("Button_FollowLinkBack_Tip", "Follow this link back"), 200f), (I) => { LinkTo(I.FromPage); }));
            }

            foreach (var t in _focus.Content)
            {
                // Each content item adds its own segments, in the order the items were added to
                // the page.
                t.Draw(this);
            }

            CreateSpace(0);
            
            ScreenSegmentStandardHorizontal s2 = CreateStandardHorizontalSegment();

            // Sideways links are stored on both pages, so NotMe picks the far end from this side.
            foreach (var link in _focus.Links.Where(t => t.Sideways))
            {
                s2.AddInterpretter(SubjectiveButton<Link>.Quick(link, link.NotMe(_focus).Name, new ToolTip(_locFile.Get("Button_FollowLinkSideways_Tip", "Follow this link sideways"), 200f), (I) => { LinkTo(I.NotMe(_focus)); }));
            }

            CreateSpace(20);

            ScreenSegmentStandardHorizontal s3 = CreateStandardHorizontalSegment();

            // Child links are the downward links that start at this page.
            foreach (var link in _focus.Links.Where(t => t.FromPage == _focus && t.Sideways == false))
            {
                s3.AddInterpretter(SubjectiveButton<Link>.Quick(link, link.ToPage.Name, new ToolTip(_locFile.Get("Button_FollowLinkDown_Tip", "Follow this link down"), 200f), (I) => { LinkTo(I.ToPage); }));
            }
        }

        public void LinkTo(Page page)
        {
            // The focus changes first so that the rebuild draws the new page.
            _focus = page;
            TriggerScreenRebuild();
        }
    }
}
