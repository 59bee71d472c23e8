/*
 * Holds generated options in groups, creating each group on first request and finding it by its
 * integer index afterwards. Groups come from a pooled list whose OnRemove handler is set to clear
 * them. Clear resets both the list and the index map together, so no index points at a removed
 * group.
 */
using System.Collections.Generic;
using SeltaVel.Core.Collections;

namespace SeltaVel.Ftd.Modes.Campaign.Council
{
    public class DiplomacyOptions
    {
        public ListWithPooledItems<DiplomacyOptionsGroup> OptionGroups { get; } =
            new ListWithPooledItems<DiplomacyOptionsGroup>
            {
                OnRemove = x => x.Clear()
            };

        private Dictionary<int, DiplomacyOptionsGroup> _optionGroupsDict = new Dictionary<int, DiplomacyOptionsGroup>();

        public DiplomacyOptionsGroup GetGroup(int groupIndex)
        {
            if (!_optionGroupsDict.TryGetValue(groupIndex, out var group))
            {
                group = OptionGroups.Add();
                group.Clear();
                _optionGroupsDict.Add(groupIndex, group);
            }

            return group;
        }

        public void Clear()
        {
            OptionGroups.Clear();
            _optionGroupsDict.Clear();
        }
    }
}
