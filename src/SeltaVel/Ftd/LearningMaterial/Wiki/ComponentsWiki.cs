/*
 * Contributes the components section: a Components entry page with Sets, Misc and Structural pages
 * under it. Those three pages are also linked to each other sideways. It follows the same Create,
 * PopulateNow, Link order that Wiki applies to every maker.
 */
namespace SeltaVel.Ftd.LearningMaterial.Wiki
{
    using System;
    using Localisation.Runtime.FileManagers.Files;
    using Localisation;

    public class ComponentsWiki : MakeWiki
    {
        public static ILocFile _locFile;

        static ComponentsWiki()
        {
            _locFile = Loc.GetFile("Wiki_Components");
        }

        public Page Components { get; set; }
        public Page Sets { get; set; }
        public Page Misc { get; set; }
        public Page Structural { get; set; }

        public override void Create(Wiki w)
        {
            Components = w.AddPage(_locFile.Get("Section_Components", "Components"), this);
            Components.EntryPoint = true;

            Sets = w.AddPage(_locFile.Get("Section_Sets", "Sets"), this);
            Misc = w.AddPage(_locFile.Get("Section_Misc", "Misc"), this);
            Structural = w.AddPage(_locFile.Get("Section_Structural", "Structural"), this);
        }

        public override void PopulateNow(Wiki w)
        {
            Components.AddContent(new Text(_locFile.Get("String_OneThousandComponents", "There are just over one thousand components to build with in FTD. They have been categorised under <<Sets>>, <<Misc>> one off components, and <<Structural>> components.")));
            // Misc shows one Block built from the empty id, which is the only case where Block
            // creates its item.
            Misc.AddContent(new Block(Guid.Empty));
        }

        public override void Link(Wiki w)
        {
            w.AddLink(Components, Sets, Misc, Structural);

            // Adds three sideways links, one for each pair of child pages.
            w.AddSidewaysLink(Misc, Sets, Structural);
        }
    }
}
