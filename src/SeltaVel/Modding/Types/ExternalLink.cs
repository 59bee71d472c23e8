/*
 * A named link whose Copy returns a new instance carrying the same two strings.
 */
namespace SeltaVel.Modding.Types
{
    public class ExternalLink
    {
        public string Name = "";
        public string Url = "";

        public ExternalLink Copy()
        {
            return new ExternalLink
            {
                Name = Name,
                Url = Url
            };

        }

    }
}
