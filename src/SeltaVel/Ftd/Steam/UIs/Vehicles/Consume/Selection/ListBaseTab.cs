/*
 * Draws a workshop list tab over a ListBase. While the item query runs, it shows a wait message;
 * once Completed, it lists each blueprint row as a toggle whose tooltip holds the description and,
 * once downloaded, the preview image. Choosing a row calls the focus's SetSelection, and hovering
 * starts the preview download. The screen rebuilds twice a second, so results and images from
 * Steam appear without user action. A button bar lets the user repeat the query or open the
 * blueprint-tagged workshop page.
 */
using System.Linq;
using SeltaVel.Ui.Consoles;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Runtime.FileManagers;
using SeltaVel.Ui.Tips;
using SeltaVel.Core.Widgets;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Localisation;

namespace SeltaVel.Ftd.Steam.UIs.Vehicles.Consume.Selection
{
    public abstract class ListBaseTab : SuperScreen<ListBase>
    {
        public static ILocFile _locFile = Loc.GetFile("Modding_Vehicles_ListBaseTab");
        /// <summary>
        /// Timer behind the half-second rebuild in LateUpdateWhenActive.
        /// </summary>
        private RealTime _refresh = new RealTime();

        protected ListBaseTab(ConsoleWindow window, ListBase focus) : base(window, focus) { }

        public override void OnRisenOutOfStack()
        {
            base.OnRisenOutOfStack();
            // After the base handling, lets the ListBase subclass act when this tab returns to the
            // top of the stack.
            _focus.OnRisenOutOfStack();
        }


        public override void LateUpdateWhenActive()
        {
            // Polling rebuild, because Steam results and preview textures arrive asynchronously
            // and this screen reads them only in Build.
            if (_refresh.Since > 0.5f)
            {
                _refresh.Now();
                RebuildScreenOnly();
            }
        }
        protected abstract string HeaderName { get; }

        public override void Build()
        {
            if (_focus.Items.Completed)
            {
                CreateHeader(HeaderName, null);

                SubscriptionInfo[] subscriptions = _focus.Items.subscribedDetails;
                if (subscriptions != null)
                {
                    var table = CreateTableSegment(2);

                    foreach (SubscriptionInfo subscription in subscriptions)
                    {
                        // Null entries come from rows Steam failed to return, and rows that are
                        // not blueprints are hidden.
                        if (subscription != null && subscription.IsBlueprint)
                        {

                            // The label shows the title with the creator name in italics; the
                            // tooltip is rebuilt from the current description and texture, and the
                            // toggle shows as on when this row is the focus's
                            // selectedSubscription.
                            var toggle = table.AddInterpretter(new SubjectiveToggle<SubscriptionInfo>(subscription,
                                M.m<SubscriptionInfo>((I) => $"{I.Title} <i>{I.CreatorName}</i>"),
                                M.m<SubscriptionInfo>((I) =>
                                {
                                    ProTip tip = new ProTip();
                                    tip.Add(new ProTipSegment_TextAdjustable(600, I.Description.ShortenString(600)));
                                    if (I.Texture!=null)
                                    {
                                        float x = I.Texture.width;
                                        float y = I.Texture.height;

                                        // The preview's width and height pass through ScaleSizes
                                        // with the same 600 used for the text segment before the
                                        // texture is added.
                                        ProTipSegment_Texture.ScaleSizes(ref x, ref y, 600f);
                                        tip.Add(new ProTipSegment_Texture(I.Texture, (int)x, (int)y));
                                    }
                                    return tip;
                                }),
                                (I, b) => _focus.SetSelection(I),
                                null,
                                (I) => _focus.selectedSubscription == I));

                            // Hovering starts this row's preview download, or reuses the one
                            // already made for that preview handle.
                            toggle.MouseOverFunction = (I) =>
                            {
                                _focus.MouseOver(I);
                            };
                        }
                    }
                }



            }
            else
            {
                CreateStandardSegment().AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_WaitWhilst", "Please wait whilst we download the relevant content from the workshop.")));
            }

            // The button bar is built in both states, so Refresh is available while the wait
            // message shows.
            CreateSpace(0);
            var buttonBar = CreateStandardHorizontalSegment();
            buttonBar.SpaceBelow = 30;
            // Refresh calls MakeRequest on the focus, and each ListBase subclass defines which
            // query that sends.
            buttonBar.AddInterpretter(new SubjectiveButton<ListBase>(_focus, M.m<ListBase>(_locFile.Get("Button_Refresh", "Refresh")), null, null, (I) => { I.MakeRequest(); }));

            buttonBar.AddInterpretter(Button.Quick(_locFile.Get("Button_BrowseVehicleWorkshop", "Browse vehicle workshop"), new ToolTip(_locFile.Get("Button_BrowseVehicleWorkshop_Tip", "Opens a browser to the FTD Steamworkshop and looks for all content with the #blueprint tag"), 200), () =>
            {
                // Opens the workshop browse page filtered to the blueprint tag.
                SeltaVel.Core.UnityCallbacks.OpenUrl.Open("https://steamcommunity.com/workshop/browse/?appid=268650&requiredtags%5B%5D=%23blueprint");
            }));
        }
    }
}
