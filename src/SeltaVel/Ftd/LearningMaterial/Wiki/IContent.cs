/*
 * A piece of wiki content that draws itself onto a wiki tab.
 */
namespace SeltaVel.Ftd.LearningMaterial.Wiki
{
    public interface IContent
    {
        void Draw( WikiTab wikiTab );
    }
}
