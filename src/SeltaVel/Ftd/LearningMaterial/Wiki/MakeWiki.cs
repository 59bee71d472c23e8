/*
 * Base for wiki section builders. It supplies cached key lookups and makes population run once per
 * instance, while subclasses create, fill and link their pages.
 */
namespace SeltaVel.Ftd.LearningMaterial.Wiki
{
    using PlayerProfiles;

  public abstract class MakeWiki : IWikiMaker
    {
        private FtdKeyMap _keys = null;

        /// <summary>
        /// Fetched from the profile manager on first use, then reused.
        /// </summary>
        private FtdKeyMap Keys => _keys ?? ( _keys = ProfileManager.Instance.GetModule<FtdKeyMap>());

        protected KeyDef KeyDef(KeyInputsFtd key)
        {
            return Keys.GetKeyDef(key);
        }

        public abstract void Create(Wiki w);

        bool _populated = false;

        public void Populate(Wiki w)
        {
            // Later calls do nothing, so PopulateNow runs at most once.
            if (!_populated)
            {
                _populated = true;
                PopulateNow(w);
            }
        }

        public abstract void PopulateNow(Wiki w);

        public abstract void Link(Wiki w);
    }
}
