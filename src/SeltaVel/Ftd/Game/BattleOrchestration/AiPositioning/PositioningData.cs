/*
 * Holds the friendly units and enemy targets used by positioning, keyed by integer id. A refresh
 * should first mark everything as not updated, then fetch or create every object still present
 * through the GetOrMake methods, then remove whatever was not touched. The lists and dictionaries
 * hold the same objects, and CheckSyncedUp reports whether their counts agree.
 */
using System.Collections.Generic;

namespace SeltaVel.Ftd.Game.BattleOrchestration.AiPositioning
{
    public class PositioningData
    {
        /// <summary>
        /// Public lists give ordered access for scoring and target assignment.
        /// </summary>
        public List<ToPosition> OurUnits = new List<ToPosition>();
        public List<ToTarget> OurTargets = new List<ToTarget>();

        /// <summary>
        /// Dictionaries give lookup by id over the same objects the lists hold.
        /// </summary>
        private Dictionary<int, ToPosition> _units = new Dictionary<int, ToPosition>();
        private Dictionary<int, ToTarget> _targets = new Dictionary<int, ToTarget>();

        public int TargetCount => OurTargets.Count;
        public int UnitCount => OurUnits.Count;

        public void MarkAllAsNotUpdated()
        {
            for (var index = 0; index < OurUnits.Count; index++)
            {
                OurUnits[index].Updated = false;
            }

            for (var index = 0; index < OurTargets.Count; index++)
            {
                OurTargets[index].Updated = false;
            }
        }

        public ToPosition GetOrMakeUnit(int id, out bool made)
        {
            made = false;
            ToPosition result;

            if (!_units.TryGetValue(id, out result))
            {
                result = new ToPosition(id);
                _units.Add(id, result);
                OurUnits.Add(result);
                made = true;
            }

            // The object is marked as updated whether it was found or newly made, so it survives
            // the next RemoveAnyObjectsWeDidNotUpdate. made is true only for a new object.
            result.Updated = true;
            return result;
        }

        public ToTarget GetOrMakeTarget(int id, out bool made)
        {
            made = false;
            ToTarget result;

            if (!_targets.TryGetValue(id, out result))
            {
                result = new ToTarget(id);
                _targets.Add(id, result);
                OurTargets.Add(result);
                made = true;
            }

            result.Updated = true;
            return result;
        }

        public void RemoveAnyObjectsWeDidNotUpdate()
        {
            //Remove out of date units and targets from lists
            for (int i = OurUnits.Count, index = 0; index < i; index++)
            {
                // Removing inside a forward loop: after RemoveAt, both index and the bound i go
                // down by one, so the element shifted into this slot is checked next.
                if (!OurUnits[index].Updated)
                {
                    // Removed objects are flagged Deleted before they leave both the dictionary
                    // and the list.
                    OurUnits[index].Deleted = true;
                    _units.Remove(OurUnits[index].Id);
                    i--;
                    OurUnits.RemoveAt(index);
                    index--;
                }
            }

            for (int i = OurTargets.Count, index = 0; index < i; index++)
            {
                if (!OurTargets[index].Updated)
                {
                    OurTargets[index].Deleted = true;
                    _targets.Remove(OurTargets[index].Id);
                    i--;
                    OurTargets.RemoveAt(index);
                    index--;
                }
            }
        }

        public bool CheckSyncedUp()
        {
            // True when each dictionary holds as many entries as its matching list.
            return _units.Count == OurUnits.Count && _targets.Count == OurTargets.Count;
        }

        public ToTarget GetTargetByIndexWithLoop(int target)
        {
            if (TargetCount == 0)
            {
                return null;
            }

            // Wraps the index around the target count, so with 3 targets index 4 gives the second
            // target. With no targets the result is null.
            return OurTargets[target % TargetCount];
        }
    }
}
