/*
 * Remembers which live force id replaced each force id saved in a blueprint; the table is cleared
 * on scene change and on test teardown.
 */
using System.Collections.Generic;
using SeltaVel.Core.Timing;
using SeltaVel.Core;

namespace SeltaVel.Ftd.Persistence.Inits
{
    public static class IdConverter
    {
        static IdConverter()
        {
            TestTearDown.RegisterForStaticReset(TeardownPhase.PhaseOne, Reset);
            GameEvents.SceneChange.RegWithEvent(Reset, true); //we want the map system to make use of these values
        }

        private static readonly Dictionary<int, int> Dictionary = new Dictionary<int, int>();

        public static void RecordChangeInForceId(int oldId, int newId)
        {
            Dictionary[oldId] = newId;
        }

        /// <summary>
        /// Returns oldId itself when unmapped; after RecordChangeInForceId(7, 12), 7 gives 12 and 3
        /// gives 3. Mappings are not chained.
        /// </summary>
        public static int GetLatestNewId(int oldId)
        {
            if (!Dictionary.TryGetValue(oldId, out int currentId)) currentId = oldId;
            return currentId;
        }

        public static void Reset()
        {
            Dictionary.Clear();
        }
    }
}
