using SeltaVel.Core.AnalyticLogging;
using SeltaVel.Ftd.AchievementsAndStats;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using JetBrains.Annotations;

namespace SeltaVel.Ftd.Avatar.Build
{
    public class BuildingWith
    {
        public BuildingWithMode Mode { get; set; } = BuildingWithMode.Item;

        public SavedSubObject SubconstructableToLoad { get; set; } = null;

        /// <summary>
        /// Never null: the setter ignores null assignments, so Prefab keeps its previous value,
        /// starting from an empty SavedSubObject.
        /// </summary>
        [NotNull]
        public SavedSubObject Prefab
        {
            get => _prefab;

            set
            {
                if (value != null)
                {
                    _prefab = value;
                }
            }
        }

        private SavedSubObject _prefab = new SavedSubObject(null);

        public ItemDefinition Item { get; set; } = null;

        /// <summary>
        /// Logs an analytics event only when the prefab has a non-empty analytics name; nothing is
        /// logged otherwise.
        /// </summary>
        public void PlacingPrefabNow()
        {
            if (Prefab != null)
            {
                if (!string.IsNullOrEmpty(Prefab.AnalyticsName))
                {
                    A.LogCustomEventWithData(EventName.UsedPrefabWhereAllComponentsUnloaded, new object[]{"Name" , Prefab.AnalyticsName});
                }
            }
        }

        /// <summary>
        /// Logs placement of the pending sub-object under its analytics name, skipping a null
        /// sub-object or an empty name.
        /// </summary>
        public void PlacingSubObjectNow()
        {
            if (SubconstructableToLoad != null)
            {
                if (!string.IsNullOrEmpty(SubconstructableToLoad.AnalyticsName))
                {
		           A.LogCustomEventWithData(EventName.PlacedSubobject, new object[]{"Name" , SubconstructableToLoad.AnalyticsName});
                }
            }
        }
    }
}
