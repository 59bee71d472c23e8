/*
 * Builds a wiki through three calls, Create, Populate and Link, each given the same wiki.
 */
namespace SeltaVel.Ftd.LearningMaterial.Wiki
{
    public interface IWikiMaker
    {
        void Create( Ftd.LearningMaterial.Wiki.Wiki w );

        void Populate( Ftd.LearningMaterial.Wiki.Wiki w );

        void Link( Ftd.LearningMaterial.Wiki.Wiki w );
    }
}
