/*
 * Holds the state shared by a manual window and its ManTab: the selected help page, the knowledge
 * guide state, the tab to rebuild and the GIF readers the current page created. Every page change
 * ends in PageSelected(HelpPageDefinition). The ComponentId and Guid overloads look the page up in
 * Configured.i.HelpPages and do nothing when it isn't found.
 */
using System.Collections.Generic;
using SeltaVel.Core;
using SeltaVel.Core.AnalyticLogging;
using SeltaVel.Core.Gifs.Reader;
using SeltaVel.Core.Id;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;

namespace SeltaVel.Ftd.LearningMaterial
{
    public class ManTabSubject
    {
        public HelpPageDefinition SelectedTab { get; set; }
        /// <summary>
        /// Starting at NotInUse makes FullscreenManualUi show its close button unless a guide
        /// changes this state.
        /// </summary>
        public KnowledgeGuideState CurrentKnowledgeGuideState { get; set; } = KnowledgeGuideState.NotInUse;

        public ManTab Tab { get; set; }
        public List<GifReaderResources> AllGifs { get; set; } = new List<GifReaderResources>();

        public void PageSelected(HelpPageDefinition helpPageDefinition)
        {
            // Reselecting the current page does nothing: no GIF release, no rebuild and no log.
            if (SelectedTab != helpPageDefinition)
            {
                foreach (GifReaderResources allGif in AllGifs)
                {
                    // The old page's readers are released before the rebuild, which then refills
                    // AllGifs for the new page.
                    allGif.FinishedWith();
                }

                AllGifs.Clear();

                SelectedTab = helpPageDefinition;
                // Tab is null until a ManTab registers itself, in which case only the selection
                // changes.
                Tab?.RebuildScreenOnly();

                // Passing null clears the selection, so the rebuild shows the pick-a-subject
                // prompt and no page-change event is logged.
                if( helpPageDefinition != null)
                A.LogCustomEventWithData(EventName._manual_changed_page, "page", helpPageDefinition.ComponentId.Name);

            }

        }

        public void PageSelected(ComponentId helpPageDefinition)
        {
            var page = Configured.i.HelpPages.Find(helpPageDefinition, out bool found);
            if (found)
            {
                PageSelected(page);
            }

        }
        
        public void PageSelected(System.Guid guid)
        {
            var page = Configured.i.HelpPages.Find(guid, out bool found);
            if (found)
            {
                PageSelected(page);
            }

        }
    }
}
