/*
 * Builds the whole wiki at construction. It gathers one maker per IWikiMaker type, then runs three
 * passes over them: first creating all pages, then populating them, then linking them. Pages are
 * recorded in Pages, and each link object is stored in the lists of both pages it connects.
 */
using SeltaVel.Core.CSharp;

namespace SeltaVel.Ftd.LearningMaterial.Wiki
{
    using System.Collections.Generic;
    using System.Linq;
    using Core;
    using Core.Collections;

    public class Wiki
    {
        public List<Page> Pages = new List<Page>();
        /// <summary>
        /// Keyed by runtime type, so there is one maker per type.
        /// </summary>
        private DictionaryOfTypedTypes<IWikiMaker> Makers = new DictionaryOfTypedTypes<IWikiMaker>();

        public Wiki()
        {
            var W = Mirror.ConstructAllOfInterface<IWikiMaker>() ;

            W.ToList().ForEach( (t) => Makers.Add(t.GetType(), t));

            // Every maker creates its pages before any maker populates or links, so all page
            // references are set by the later passes.
            foreach (var y in Makers.Values)
            {
                y.Create(this);
            }

            foreach (var y in Makers.Values)
            {
                y.Populate(this);
            }

            foreach (var y in Makers.Values)
            {
                y.Link(this);
            }
        }

        public Page AddPage(string name, IWikiMaker maker)
        {
            var p = new Page(name, maker);
            Pages.Add(p);
            return p;
        }

        /// <summary>
        /// A single link object goes into both pages' lists, so either page can follow it.
        /// </summary>
        public void AddLink(Page from, Page to)
        {
            var l = new Link {FromPage = from, ToPage = to };
            from.Links.Add(l);
            to.Links.Add(l);
        }

        /// <summary>
        /// Calls with more than one target use this overload, which adds a separate link for each
        /// target.
        /// </summary>
        public void AddLink(Page from, params Page[] to)
        {
            foreach (var t in to)
            {
                var l = new Link { FromPage = from, ToPage = t };
                from.Links.Add(l);
                t.Links.Add(l);
            }
        }

        public void AddSidewaysLink(Page from, Page to)
        {
            // Links from a page to itself are skipped.
            if (from == to) return;
            var l = new Link { FromPage = from, ToPage = to, Sideways = true };
            from.Links.Add(l);
            to.Links.Add(l);
        }

        public void AddSidewaysLink(params Page[] pages)
        {
            // Links each unordered pair once, so three pages give three links and four pages give
            // six.
            for (var i = 0; i < pages.Length; i++)
            {
                for (var j = i + 1; j < pages.Length; j++)
                {
                    AddSidewaysLink(pages[i], pages[j]);
                }
            }
        }
    }
}
