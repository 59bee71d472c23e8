/*
 * One connection between two pages. It is shared by both pages' link lists and flagged as either
 * parent-to-child or sideways.
 */
namespace SeltaVel.Ftd.LearningMaterial.Wiki
{
    public class Link
    {
        public Page FromPage;
        public Page ToPage;

        public Page NotMe(Page me)
        {
            // Returns the other end. For a page that is neither end, it returns FromPage.
            return me == FromPage ? ToPage : FromPage;
        }

        public bool Sideways = false;

        public string LinkNameForwards = "";
        public string LinkNameBackwards = "";

        public Link()
        {
        }
    }
}
