using System.Collections.Generic;
using SeltaVel.Core.Widgets;

namespace SeltaVel.Ftd.Autosave
{
    /// <summary>
    /// The purpose of this class is to track information on a construct that should not be
    /// destroyed when the construct is moved
    /// </summary>
    public class AutoSaveInfo
    {
        /// <summary>
        /// This is the last time the autosaver saved the construct
        /// </summary>
        public RealTime LastSave = new RealTime();

        /// <summary>
        /// Design change counter last saved, keyed by construct id.
        /// </summary>
        private Dictionary<int, ulong> _idVsDesignChangeCounter = new Dictionary<int, ulong>();

        public float SpawnTime { get; set; }

        public AutoSaveInfo(float spawnTime)
        {
            SpawnTime = spawnTime;
        }

        /// <summary>
        /// This is the last time the design was changed, as recorded by the autosaver - changing it does not change this value
        /// </summary>
        public RealTime LastTimeDesignWasTheSame = new RealTime();

        /// <summary>
        /// The id refers to the construct that we are saving. Returns 0 if we have not yet saved this construct
        /// </summary>
        /// <param name="id"></param>
        public ulong GetChangeCounter(int id)
        {
            if (_idVsDesignChangeCounter.TryGetValue(id, out var result))
            {
                return result;
            }
            return 0;
        }
        public void SetChangeCounter(int id, ulong counter)
        {
            _idVsDesignChangeCounter[id] = counter;
        }
    }
}
