/*
 * A named wiki page that holds its content in draw order and every link that touches it, in either
 * direction.
 */
namespace SeltaVel.Ftd.LearningMaterial.Wiki
{
    using System.Collections.Generic;

    public class Page
    {
        public readonly string Name;

        private IWikiMaker _maker;

        public bool EntryPoint = false;

        public List<IContent> Content = new List<IContent>();

        public List<Link> Links = new List<Link>();

        public Page(string name, IWikiMaker maker)
        {
            Name = name;
            _maker = maker;
        }

        public T AddContent<T>(T content) where T: IContent
        {
            Content.Add(content);
            // Returns the same instance so the caller can keep configuring it.
            return content;
        }
    }
}
